/*
 * For each constraint, adds a divisible rectangle requirement of quantity 1 on every
 * operation-pattern resource whose Wpnr equals the constraint's Wpnc, with no fixed-interval
 * filter and no activity number.
 */
namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// カレンダをConRequirement(制約側の存在制約)へ変換
	/// </summary>
	internal class CalendarToConRequirement
	{
		internal void CalToConReq(DataConvert dataConvert)
		{
			//契約資源(制約→資源)を作っていく(1制約⇒1資源しない想定)
			foreach (var con in dataConvert.ListFrConDt)
			{ 
				foreach (var res in (dataConvert.ListFrResDt))
				{
					if (con.Wpnc == res.Wpnr && res.ResType == ResType.OperationPattern)	//稼働資源とカレンダーが1:1でない
					{
						dataConvert.ListFrReqDt.Add(new FrontRequirement() {
							Constraint = con,
							ResCode = res.ResCode,
							Resource = res,
							Qty = 1,
							ProType = RequirementProfile.RectangleRequirement,
							Leadr = null,
							Dur = null,
							Breakability = Breakability.divisible
						});
					}
				}
			}
		}
	}
}
