/*
 * For each activity without a fixed interval number, adds a divisible rectangle requirement of
 * quantity 1 on every operation-pattern resource whose Wpnr equals the activity's Wpn, linking
 * activities to their calendar.
 */
namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// カレンダをActRequirement(作業側の存在制約)へ変換
	/// </summary>
	internal class CalendarToActRequirement
	{
		internal void CalToActReq(DataConvert dataConvert)
		{
			//契約資源(作業→資源)を作っていく(1作業⇒1資源しない想定)
			foreach (var act in dataConvert.ListFrActDt)
			{
				foreach (var res in (dataConvert.ListFrResDt))
				{
					if (act.Wpn == res.Wpnr && res.ResType == ResType.OperationPattern)	//稼働資源とカレンダーが1:1でない
					{
						//結合区間作業はスルー
						if (act.FixedIntervalNo == null || act.FixedIntervalNo == "")
						{
							dataConvert.ListFrReqDt.Add(new FrontRequirement() {
								ActivityNo = act.ActivityNo,
								Activity = act,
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
}
