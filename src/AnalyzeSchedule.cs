/*
 * Validates a scheduling request, converts its front data into a KamuiScheduler model, then
 * analyzes and schedules it and writes the results back. AnaSch is the single entry point: the
 * front collections, SchedulingOption and SchedulingSpan must be assigned first, and the error and
 * result getters reflect the last call. Converter objects receive this instance and read and
 * extend its collections in place, so the front collections double as input and output. Null
 * collections become empty lists, so converters never see null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
	public class FrontResource : OriginalResource
	{
		/// <summary>
		/// Downstream converters branch on the first character of ResCode, with "W" marking an
		/// operating-pattern resource, so it must hold at least one character.
		/// </summary>
		public string ResCode;

		/// <summary>
		///  稼働パターンNo.
		/// 指定時は稼働パターンを優先
		/// </summary>
		public long Wpnr;
	}

	public class AnalyzeSchedule : IAnalyzeSchedule
	{
		public ConversionErrorCode.ConvErrCode ErrCode;

		public ICollection<FrontActivity> FrontActivities;

		public ICollection<FrontConstraint> FrontConstraints;

		public ICollection<FrontResource> FrontResources;

		public ICollection<FrontRequirement> FrontRequirements;

		public ICollection<FrontAvailability> FrontAvailabilities;

		public ICollection<FrontCalendar> FrontCalendars;

		internal SchedulingSpan SchedulingSpan;

		public SchedulingOption SchedulingOption;

		internal ICollection<ErrorResource> ErrorResources;

		internal ICollection<ErrorFixedIntervalNo> ErrorFixedIntervalNo;

		internal ICollection<ErrorActivity> ErrorActivities;

		#region KAMUI変換

		internal KamuiScheduler Scheduler;

		public ConversionErrorCode.ConvErrCode AnaSch()
		{
			// Replacing null with empty lists lets every converter iterate without null checks.
			FrontActivities = FrontActivities ?? new List<FrontActivity>();
			FrontConstraints = FrontConstraints ?? new List<FrontConstraint>();
			FrontResources = FrontResources ?? new List<FrontResource>();
			FrontRequirements = FrontRequirements ?? new List<FrontRequirement>();
			FrontAvailabilities = FrontAvailabilities ?? new List<FrontAvailability>();
			FrontCalendars = FrontCalendars ?? new List<FrontCalendar>();

			// The error lists are reset on every call; DataConvert may later replace them with its
			// own lists.
			ErrorResources = new List<ErrorResource>();
			ErrorFixedIntervalNo = new List<ErrorFixedIntervalNo>();
			ErrorActivities = new List<ErrorActivity>();


			#region チェック1 ～スケジューリング期間のチェック～
			if (SchedulingSpan == null)
			{
				return ConversionErrorCode.ConvErrCode.SchSpanError;
			}

			// TimeNow must lie inside the span, both ends included.
			if (!(SchedulingSpan.Start <= SchedulingSpan.TimeNow && SchedulingSpan.TimeNow <= SchedulingSpan.Finish))
			{
				return ConversionErrorCode.ConvErrCode.SchSpanError;
			}

			//1440 = 24 * 60
			if (1440 % (SchedulingSpan.TimeUnit.TotalMinutes) != 0)
			{
				// The time unit must divide a day exactly: 60 minutes passes (1440 % 60 = 0), 7
				// minutes fails (remainder 5), and any unit longer than a day fails, e.g. 2880
				// gives remainder 1440.
				return ConversionErrorCode.ConvErrCode.SchSpanError;
			}
			#endregion
			#region チェック2 ～スケジューリングオプションのチェック～
			if (SchedulingOption == null)
			{
				return ConversionErrorCode.ConvErrCode.SchOptionError;
			}
			#endregion

			DateTime dFrom = SchedulingSpan.Start;
			DateTime dFin = SchedulingSpan.Finish;
			TimeSpan tUnit = SchedulingSpan.TimeUnit;
			DateTime dNow = SchedulingSpan.TimeNow;

			// A new scheduler is built on every call, so nothing from a previous run is reused.
			Scheduler = new KamuiScheduler(dFrom, dFin, tUnit);

			//-----------------------------------
			// 基準作業変換
			//-----------------------------------
			SetBaseActivityInfo setBase = new SetBaseActivityInfo();
			setBase.SetBaseActivity(this);

			//-----------------------------------
			//各種データ変換
			//-----------------------------------
			DataConvert dataConvert = new DataConvert();
			// Only the two conversion warnings and no-error let processing continue; any other
			// code skips analysis and is returned unchanged at the end.
			ErrCode = dataConvert.DataConv(Scheduler,this);
			if (ErrCode == ConversionErrorCode.ConvErrCode.ConvStartCalWarning || ErrCode == ConversionErrorCode.ConvErrCode.ConvWorkabilityWarning || ErrCode == ConversionErrorCode.ConvErrCode.ConvNoError)
			{
				//ループチェック
				bool LoopCheck = Scheduler.LoopCheck();
				// When a loop is found, the analysis results are still written back and the
				// conversion data released before LoopError is returned.
				if (LoopCheck)
				{
					//Analyze
					Scheduler.Analyze(dNow);

					// 解析結果 Sayaka変換
					AnalyzeData2Sayaka anaData2Sayaka = new AnalyzeData2Sayaka();
					anaData2Sayaka.AnaData2Sayaka(Scheduler, this);

					//Schedule
					var limitType = SchedulingOption.SchLimit == SchedulingOption.SchedulingLimit.ResourceLimitLogicStrict ? LimitType.Strict : LimitType.Loose;
					// Activities are ordered by BaseActivity.Priority in ascending order.
					Comparison<AnalyzedActivity> sortActivity = (x, y) => { return x.BaseActivity.Priority.CompareTo(y.BaseActivity.Priority); };
					// Strict is used only for ResourceLimitLogicStrict; every other SchLimit value
					// maps to Loose.
					Scheduler.Schedule(limitType, sortActivity);

					//スケジュール結果 Sayaka変換
					ScheduleData2Sayaka schData2Sayaka = new ScheduleData2Sayaka();
					schData2Sayaka.SchData2Sayaka(Scheduler, this);

					//変換データ解放
					DeleteConvertData deleteConv = new DeleteConvertData();
					deleteConv.DelConvData(this);
					// On success the code is recomputed here, so warnings returned by DataConv are
					// not passed on; only a dangling constraint yields a warning.
					if (FrontConstraints.Where(cons => cons.Status == ConstraintStatus.Dangle).Count() > 0)
					{
						ErrCode = ConversionErrorCode.ConvErrCode.DanglingWarning;
					}
					else
					{
						ErrCode = ConversionErrorCode.ConvErrCode.ConvNoError;
					}
				}
				else
				{
					// 解析結果 Sayaka変換
					AnalyzeData2Sayaka anaData2Sayaka = new AnalyzeData2Sayaka();
					anaData2Sayaka.AnaData2Sayaka(Scheduler, this);
					
					//変換データ解放
					DeleteConvertData deleteConv = new DeleteConvertData();
					deleteConv.DelConvData(this);

					//ループしている場合エラーを返す
					ErrCode = ConversionErrorCode.ConvErrCode.LoopError;
					return ErrCode;
				}
			}
			return ErrCode;
		}
		#endregion

		#region Getter,Setter
		/// <summary>
		/// Setters only store the reference; a null passed here is turned into an empty list when
		/// AnaSch runs.
		/// </summary>
		public void SetFrontActivities(ICollection<FrontActivity> FrontActivities)
		{
			this.FrontActivities = FrontActivities;
		}

		public void SetFrontConstraints(ICollection<FrontConstraint> FrontConstraints)
		{
			this.FrontConstraints = FrontConstraints;
		}

		public void SetFrontResources(ICollection<FrontResource> FrontResources)
		{
			this.FrontResources = FrontResources;
		}

		public void SetFrontRequirements(ICollection<FrontRequirement> FrontRequirements)
		{
			this.FrontRequirements = FrontRequirements;
		}

		public void SetFrontAvailabilities(ICollection<FrontAvailability> FrontAvailabilities)
		{
			this.FrontAvailabilities = FrontAvailabilities;
		}

		public void SetFrontCalendars(ICollection<FrontCalendar> FrontCalendars)
		{
			this.FrontCalendars = FrontCalendars;
		}

		public void SetSchedulingOption(SchedulingOption SchedulingOption)
		{
			this.SchedulingOption = SchedulingOption;
		}

		/// <summary>
		/// Returns null before the first AnaSch call, since the error lists are created only there.
		/// </summary>
		public ICollection<ErrorResource> GetErrorResources()
		{ 
			return ErrorResources;
		}

		public ICollection<ErrorFixedIntervalNo> GetErrorFixedIntervalNo()
		{
			return ErrorFixedIntervalNo;
		}

		public ICollection<ErrorActivity> GetErrorActivities()
		{
			return ErrorActivities;
		}

		public ICollection<FrontActivity> GetFrontActivities()
		{
			return FrontActivities;
		}

		public ICollection<FrontConstraint> GetFrontConstraints()
		{
			return FrontConstraints;
		}
		#endregion
	}
}
