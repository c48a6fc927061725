/*
 * Turns calendar rows into operating-pattern resources and their per-slot availability. Each
 * distinct calendar Wpn becomes a "W" resource whose slots start at 1. Rows are validated and may
 * fail the whole step with CalendarError. Holiday rows, and rest rows when the unit is shorter
 * than a day, then set covered slots to 0. Finally, each Wpnr used by a resource but absent from
 * the calendar gets an always-1 pattern.
 */
using System;
using System.Linq;


namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// Calendar情報をResource情報に変換
	/// </summary>
	internal class CalendarToResource
	{
		internal ConversionErrorCode.ConvErrCode CalToRes(DateTime dFrom, DateTime dTo, TimeSpan tUnit, int schLength, DataConvert dataConvert)
		{
			KamuiScheduler scheduler = new KamuiScheduler(dFrom, dTo,tUnit);

			//WPNの重複排除
			var CalGroup = dataConvert.ListFrCalDt.OrderBy(x => x.Wpn).GroupBy(x => x.Wpn, x => x.Wpn);

			// Each distinct Wpn yields one resource; Wpn 5 gives ResCode "W5", Wpnr 5 and ResName
			// "5", and ResName is what calendar rows match later.
			foreach (var item in CalGroup)
			{
				//Resourceに追加
				dataConvert.ListFrResDt.Add(new FrontResource() { ResCode = "W" + item.Key, Wpnr = item.Key, ResName = "" + item.Key, ResType = ResType.OperationPattern });
			}

			// Records the slot count on the shared converter for later steps.
			dataConvert.UnitLength = schLength;

			//カレンダーで制約が掛かる分を引いた形でAvailabilityの設定
			foreach (var item in dataConvert.ListFrResDt)
			{
				if (item.ResType == ResType.OperationPattern && item.ResCode.Substring(0, 1) == "W")
				{
					dataConvert.ListAvaDt.Add(new Availability() { Resource = item, Start = dFrom, Length = schLength, TimeUnit = tUnit, Qty = new decimal[schLength] });
				}
			}

			//Availabilityを稼働状態で初期化し、各区間の日時と曜日を求める
			DateTime[] ln = new DateTime[schLength];
			DayOfWeek[] week = new DayOfWeek[schLength];
			// Defaults to one day when no availability exists, so the day-level branches run.
			TimeSpan timeUnit = new TimeSpan(1, 0, 0, 0);
			// The availabilities added above all start at dFrom with tUnit, so the shared ln and
			// week arrays hold the same slot times whichever availability is processed last.
			foreach (var av in dataConvert.ListAvaDt)
			{
				timeUnit = av.TimeUnit;
				for (int i = 0; i < schLength; i++)
				{
					av.Qty[i] = 1;
					ln[i] = av.Start.AddMinutes(av.TimeUnit.TotalMinutes * i);
					week[i] = ln[i].DayOfWeek;
				}
			}

			//カレンダー値チェック
			//カレンダーの日付が整合性チェック
			#region カレンダーの日付時刻チェック
			// 分解能が1日以上かどうかを調べる
			if (timeUnit >= new TimeSpan(1, 0, 0, 0))
			{
				// With a unit of a day or more, only reversed holiday ranges are rejected; rest
				// rows are not checked.
				foreach (var item in dataConvert.ListFrCalDt)
				{
					//休日の場合（開始と終了が逆かをチェック）
					if (item.DateFrom > item.DateTo && item.Type == HolidayType.HOL)
					{
						return ConversionErrorCode.ConvErrCode.CalendarError;
					}
				}
			}
			else
			{
				foreach (var item in dataConvert.ListFrCalDt)
				{
					//休日の場合（開始と終了が逆かをチェック）
					if (item.DateFrom > item.DateTo && item.Type == HolidayType.HOL)
					{
						return ConversionErrorCode.ConvErrCode.CalendarError;
					}
					//休息の場合（開始と終了が逆かをチェック）
					else if (item.Type == HolidayType.REST)
					{
						// Parsing rejects hour 24, so "24:00" is checked as "23:59"; any parse
						// failure returns CalendarError.
						try
						{
							string timeTo = item.TimeTo;
							if (item.TimeTo == "24:00")
							{
								timeTo = "23:59";
							}
							DateTime startTime = DateTime.Parse(item.TimeFrom);
							DateTime endTime = DateTime.Parse(timeTo);
							// A rest from 13:00 to 12:00 is rejected.
							if (startTime>endTime)
							{
								return ConversionErrorCode.ConvErrCode.CalendarError;
							}
						}
						catch
						{
							return ConversionErrorCode.ConvErrCode.CalendarError;
						}
					}
				}
			}
			#endregion	
			//カレンダー情報をAvailabilityに設定
			//＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
			//カレンダー情報.Wpn」が「resource.ResName
			//＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊

			// 分解能が1日以上かどうかを調べる
			if (timeUnit >= new TimeSpan(1, 0, 0, 0))
			{	//休日はカレンダーそのまま、休息は取り除いてAvailability化
				foreach (var cd in dataConvert.ListFrCalDt)
				{
					//休日はカレンダー形式のまま設定
					if (cd.Type == HolidayType.HOL)
					{
						// Calendar rows reach availabilities through the Wpn string matching
						// ResName.
						foreach (var av in dataConvert.ListAvaDt)
						{
							if (cd.Wpn.ToString() == av.Resource.ResName)
							{
								for (int i = 0; i < schLength; i++)
								{
									// スケジューリング開始時刻と、カレンダーの開始時刻を比較して、大きい方を採用する
									DateTime date_from = ConvDateFrom(cd.DateFrom, scheduler);

									// Both ends are inclusive, with the slot time compared
									// directly to DateTo.
									if (ln[i] >= date_from && ln[i] <= cd.DateTo)
									{
										// A null Week applies the row to every weekday; otherwise
										// only slots on that weekday are zeroed.
										if (cd.Week != null)
										{
											if (cd.Week != week[i])
												continue;
										}
										av.Qty[i] = 0;
									}
								}
							}
						}
					}
				}
			}
			else
			{	//休日はカレンダーそのまま、休息は取り除いてAvailability化
				foreach (var cd in dataConvert.ListFrCalDt)
				{
					foreach (var av in dataConvert.ListAvaDt)
					{
						if (cd.Wpn.ToString() == av.Resource.ResName)
						{
							for (int i = 0; i < schLength; i++)
							{
								// スケジューリング開始時刻と、カレンダーの開始時刻を比較して、大きい方を採用する
								DateTime date_from = ConvDateFrom(cd.DateFrom, scheduler);

								// DateTo is a day: every slot of that day is covered.
								if (ln[i] >= date_from && ln[i].Date <= cd.DateTo)
								{
									if (cd.Week != null)
									{
										if (cd.Week != week[i])
											continue;
									}

									//休日はカレンダー形式のまま設定
									if (cd.Type == HolidayType.HOL)
									{
										av.Qty[i] = 0;
									}
									//休息カレンダーを0の領域で表現
									else if (cd.Type == HolidayType.REST)
									{
										string TimeTo = cd.TimeTo;

										// An extra minute is added when the end is "24:00", so
										// 23:59 plus 1 reaches midnight of the next day.
										int TimeSpan = 0;
										//分解能によって時間変換をする
										if (cd.TimeTo == "24:00")
										{
											TimeTo = "23:59";
											TimeSpan = 1;
										}
										//分解能によって時間変換をする
										//cd.TimeFromの時間を分解能で割った余りの時間の場合、
										//分解能で割った商から時間を生成する
										DateTime TimeFrom = DateTime.Parse(ln[i].ToShortDateString() + " " + cd.TimeFrom);
										DateTime Time = DateTime.Parse(ln[i].ToShortDateString() + " " + TimeTo);
										DateTime TimeTS = Time.AddMinutes(TimeSpan);

										//休息カレンダーの0区間
										try
										{
											DateTime pulled_dt = (DateTime)scheduler.TimeRange.Pull(TimeFrom);
											DateTime start = pulled_dt;
											DateTime end = (DateTime)scheduler.TimeRange.Push(TimeTS);

											// For units of a minute or less, the unadjusted end
											// time replaces the Push result.
											if (timeUnit <= new TimeSpan(0, 0, 1, 0))
											{
												end = TimeTS;
											}

											// The interval is half-open, so the slot starting
											// exactly at the end stays available.
											if ((ln[i] >= start) && (ln[i] < end))
											{
												av.Qty[i] = 0;
											}
										}
										catch
										{
											// When Pull or Push throws, raw times are used
											// instead: with a 30-minute unit, a 12:00–13:00 rest
											// zeroes the 12:00 and 12:30 slots but not 13:00.
											if ((ln[i] >= DateTime.Parse(ln[i].ToShortDateString() + " " + cd.TimeFrom)) && ln[i] < (DateTime.Parse(ln[i].ToShortDateString() + " " + TimeTo).AddMinutes(TimeSpan)))
											{
												av.Qty[i] = 0;
											}
										}
									}
								}
							}
						}
					}
				}
			}

			//カレンダーでNo.が0の稼働のAvailabilityを作成
			foreach (var item in dataConvert.ListFrResDt)
			{
				//item.NoCalWpnr 未初期化の場合、初期化しておく
				item.NoCalWpnr = true;

				// The flag is cleared as soon as any calendar row carries the resource's Wpnr.
				foreach (var item2 in dataConvert.ListFrCalDt)
				{
					if (item.Wpnr == item2.Wpn)
					{
						//一致したら、item.NoCalWpnr = false フラグを立てる
						item.NoCalWpnr = false;
						break;
					}
				}
			}

			// Groups the Wpnr values that no calendar row references; resources with Wpnr 0, 0 and
			// 7 and calendars only for 7 produce one new "W0" resource.
			var WorkGroup = dataConvert.ListFrResDt.Where(x0 => x0.NoCalWpnr == true).OrderBy(x0 => x0.Wpnr).GroupBy(x0 => x0.Wpnr, x0 => x0.Wpnr);

			foreach (var item in WorkGroup)
			{
				FrontResource res = new FrontResource() { ResCode = "W" + item.Key, Wpnr = item.Key, ResName = "" + item.Key, ResType = ResType.OperationPattern };
				//Resourceに追加
				dataConvert.ListFrResDt.Add(res);
				// An all-ones availability leaves such a pattern working in every slot.
				dataConvert.ListAvaDt.Add(new Availability() { Resource = res, Start = dFrom, Length = schLength, TimeUnit = tUnit, Qty = Enumerable.Repeat(decimal.One, schLength).ToArray() });
			}
			return ConversionErrorCode.ConvErrCode.ConvNoError;
		}
		/// <summary>
		/// Takes the later of the calendar start and the range start, then passes it through
		/// TimeRange.Pull.
		/// </summary>
		private DateTime ConvDateFrom(DateTime calDateFrom, KamuiScheduler scheduler)
		{
			DateTime date_from;

			// スケジューリング期間の開始日時より、カレンダーの開始日時が小さかった場合、
			// スケジューリング期間の開始日時を採用
			if (calDateFrom < scheduler.TimeRange.Start)
			{
				DateTime pull_dt = (DateTime)scheduler.TimeRange.Pull(scheduler.TimeRange.Start);
				date_from = pull_dt;
			}
			// スケジューリング期間の開始日時より、カレンダーの開始日時が大きかった場合、
			// カレンダーの開始日時を採用
			else
			{
				DateTime pull_dt = (DateTime)scheduler.TimeRange.Pull(calDateFrom);
				date_from = pull_dt;
			}

			return date_from;
		}
	}
}
