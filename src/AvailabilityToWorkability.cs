/*
 * Turns per-period resource availability into Workability arrays. Every non-pattern resource gets
 * a zero-filled availability. Matching FrontAvailability quantities are added into it per slot. It
 * is then multiplied slot by slot with the "W" pattern availability that shares its Wpnr. Pattern
 * availabilities become Workability directly. Finally one Resource is created per front resource,
 * and resources left without Workability are reported as warnings.
 */
using System;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// Availabilityを活用して、資源の期間ごとの有効指標をWorkabilityへ変換
	/// </summary>
	internal class AvailabilityToWorkability
	{
		internal KamuiScheduler scheduler;
		internal Workability wb;
		internal decimal[] WkQty;

		internal ConversionErrorCode.ConvErrCode ConvWorkability(DateTime dFrom, DateTime dTo, TimeSpan tUnit, int schLength, DataConvert dataConvert)
		{
			//Start->Availability処理
			foreach (var item in dataConvert.ListFrResDt)
			{
				// Pattern availabilities already exist from CalendarToResource with 1/0 values, so
				// only the other resource types are added here, starting at zero.
				if (item.ResType != ResType.OperationPattern)
				{
					dataConvert.ListAvaDt.Add(new Availability() { Resource = item, Start = dFrom, Length = schLength, TimeUnit = tUnit, Qty = Enumerable.Repeat(decimal.Zero, schLength).ToArray() });
				}
			}

			//チェック
			//Availability←FrontAvailabilityの情報をセット
			DateTime[] ln = new DateTime[schLength];					//出力日時
			string[] week = new string[schLength];					//下記弾きしないと例外エラーに
			//弾き変換
			foreach (var av in dataConvert.ListAvaDt)
			{
				for (int i = 0; i < schLength; i++)
				{
					// Slot i starts i time units after Start; with a 60-minute unit, slot 3 is
					// Start + 180 minutes.
					ln[i] = av.Start.AddMinutes((tUnit.TotalMinutes * i));
					switch (ln[i].DayOfWeek)
					{
						case DayOfWeek.Sunday: week[i] = "SUN"; break;
						case DayOfWeek.Monday: week[i] = "MON"; break;
						case DayOfWeek.Tuesday: week[i] = "TUE"; break;
						case DayOfWeek.Wednesday: week[i] = "WED"; break;
						case DayOfWeek.Thursday: week[i] = "THU"; break;
						case DayOfWeek.Friday: week[i] = "FRI"; break;
						case DayOfWeek.Saturday: week[i] = "SAT"; break;
					}
				}
			}

			//フロントデータに対応
			foreach (var item in dataConvert.ListFrAvaDt)
			{
				foreach (var av in dataConvert.ListAvaDt)
				{
					for (int i = 0; i < schLength; i++)
					{
						if (item.ResCode == av.Resource.ResCode)
						{
							// Both ends of the range are inclusive, and overlapping rows add up:
							// rows of quantity 2 and 3 covering the same slot give 5.
							if (ln[i] >= item.DateFrom && ln[i] <= item.DateTo)
							{
								av.Qty[i] += item.Qty;
							}
						}
					}
				}
			}

			/*
			Resource→Workabilityへ変換をかける
			*/

			//ここで、稼働資源はすべてセットされている
			foreach (var item in dataConvert.ListAvaDt)
			{
				// The scheduler is created only to supply TimeRange for the new Workability
				// objects.
				scheduler = new KamuiScheduler(dFrom, dTo, tUnit);

				//変換先WorkabilityオブジェクトのCreate処理
				wb = new Workability(scheduler.TimeRange);
				WkQty = new decimal[schLength];

				//メインループ
				if (item.Resource.ResCode.Substring(0, 1) != "W")
				{
					foreach (var item2 in dataConvert.ListAvaDt)
					{
						if (item2.Resource.ResCode.Substring(0, 1) == "W")
						{
							if (item.Resource.Wpnr == item2.Resource.Wpnr)
							{
								for (int i = 0; i < schLength; i++)
								{
									// Multiplying by the pattern value zeroes non-working slots:
									// an availability of 3 against a pattern value of 0 gives 0,
									// and against 1 gives 3.
									WkQty[i] = item.Qty[i] * item2.Qty[i];
								}
								Workability workWk = new Workability(scheduler.TimeRange) {Qty = WkQty};
								dataConvert.ListWorkDt.Add(workWk);
								item.Resource.Workability = workWk;
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < schLength; i++)
					{
						WkQty[i] = item.Qty[i];
					}
					Workability workWk = new Workability(scheduler.TimeRange) {Qty = WkQty};
					dataConvert.ListWorkDt.Add(workWk);
					item.Resource.Workability = workWk;
				}
			}
			// Resources are created for every front resource, pattern ones included, and carry the
			// Workability set above or null.
			foreach (var item in dataConvert.ListFrResDt)
			{
				//変換先ResourceオブジェクトのCreate処理
				dataConvert.ListResDt.Add(new Resource(item.ResType, item.Cost) { Workability = item.Workability });
			}

			//ここで、一時資源がAvaに無い
			bool haveNullWorkRes = false;
			foreach (var item in dataConvert.ListFrResDt)
			{
				// A null Workability means no "W" availability shared the resource's Wpnr; it is
				// reported but does not stop conversion.
				if (item.Workability == null)
				{
					haveNullWorkRes = true;
					dataConvert.ListErrResDt.Add(new ErrorResource() { ResCode = item.ResCode, Wpnr = item.Wpnr, ErrorCode = ConversionErrorCode.ConvErrCode.ConvWorkabilityWarning });
				}
			}
			if (haveNullWorkRes)
			{
				return ConversionErrorCode.ConvErrCode.ConvWorkabilityWarning;
			}
			return ConversionErrorCode.ConvErrCode.ConvNoError;
		}
	}
}
