/*
 * Runs the whole front-to-Kamui conversion through one shared instance that every converter reads
 * and extends. Its front lists are the same collection objects as AnalyzeSchedule's, so resources
 * and requirements added here appear there too. The steps run in a fixed order, because later
 * steps need earlier output: workability uses the "W" availabilities that the calendar step
 * creates. Duplicate, calendar, join and compulsory-date errors stop early. The other error lists
 * are handed back to AnalyzeSchedule.
 */
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// データ変換
	/// </summary>
	internal class DataConvert
	{
		#region Getter,Setter
		#region メンバ
		//FrontActivity -> Activity ..., FrontResource -> Resource ..., FrontCalendar -> Availability
		
		//データテーブルの入れ物
		internal ICollection<FrontActivity> ListFrActDt;
		internal ICollection<FrontConstraint> ListFrConDt;
		internal ICollection<FrontResource> ListFrResDt;
		internal ICollection<FrontRequirement> ListFrReqDt;
		internal ICollection<FrontAvailability> ListFrAvaDt;
		internal ICollection<FrontCalendar> ListFrCalDt;
		internal ICollection<Availability> ListAvaDt;
		internal ICollection<Workability> ListWorkDt;
		internal ICollection<Resource> ListResDt;
		internal ICollection<Activity> ListActDt;
		internal ICollection<Constraint> ListConDt;
		internal ICollection<Requirement> ListReqDt;
		internal ICollection<ErrorResource> ListErrResDt; //資源重複したものを取得
		internal ICollection<ErrorActivity> ListErrActDt;			// 作業重複したものを取得
		internal ICollection<ErrorFixedIntervalNo> ListErrFixDt; //結合固定しないでっていうやつだよ

		internal SchedulingOption OptDt;

		/// <summary>
		/// Set by CalendarToResource to the number of slots in the scheduling range.
		/// </summary>
		internal int UnitLength;
		#endregion
		#endregion

		internal ConversionErrorCode.ConvErrCode ErrCode;

		internal ConversionErrorCode.ConvErrCode DataConv(KamuiScheduler scheduler, AnalyzeSchedule analyzeSchedule)
		{

			//-----------------------------------------------
			// フロント変換
			//-----------------------------------------------
			ListFrActDt = analyzeSchedule.FrontActivities;
			ListFrConDt = analyzeSchedule.FrontConstraints;
			ListFrResDt = analyzeSchedule.FrontResources;
			ListFrReqDt = analyzeSchedule.FrontRequirements;
			ListFrAvaDt = analyzeSchedule.FrontAvailabilities;
			ListFrCalDt = analyzeSchedule.FrontCalendars;

			OptDt = analyzeSchedule.SchedulingOption;

			ListActDt = new List<Activity>();
			ListConDt = new List<Constraint>();
			ListResDt = new List<Resource>();
			ListReqDt = new List<Requirement>();
			ListAvaDt = new List<Availability>();
			ListWorkDt = new List<Workability>();
			ListErrResDt = new List<ErrorResource>();
			ListErrFixDt = new List<ErrorFixedIntervalNo>();
			ListErrActDt = new List<ErrorActivity>();


			//■■■契約データ準備■■■
			//契約データの重複チェック
			DuplicateCheck dupck = new DuplicateCheck();
			// On duplicates, the conflicting activities and resources are returned through
			// AnalyzeSchedule before anything else is converted.
			ErrCode = dupck.DupCheck(this);
			if (ErrCode != ConversionErrorCode.ConvErrCode.ConvNoError)
			{
				analyzeSchedule.ErrorActivities = ListErrActDt;
				analyzeSchedule.ErrorResources = ListErrResDt;
				return ErrCode;
			}

			//スケジューリング開始予定の変換
			ConvertStartRequirement convStartReq = new ConvertStartRequirement();
			ErrCode = convStartReq.ConvStartReq(scheduler.TimeRange.TimeUnit, this);

			// カレンダ変換
			CalendarToResource calres = new CalendarToResource();
			ErrCode = calres.CalToRes(scheduler.TimeRange.Start, scheduler.TimeRange.Finish, scheduler.TimeRange.TimeUnit, scheduler.TimeRange.Length, this);
			// Only CalendarError stops the run here; any other result is overwritten by the next
			// step.
			if (ErrCode == ConversionErrorCode.ConvErrCode.CalendarError)
			{
				return ErrCode;
			}

			//リソースの稼働を算出
			AvailabilityToWorkability availToWork = new AvailabilityToWorkability();
			ErrCode = availToWork.ConvWorkability(scheduler.TimeRange.Start, scheduler.TimeRange.Finish, scheduler.TimeRange.TimeUnit, scheduler.TimeRange.Length, this);
			// Workability warnings are not carried in ErrCode past the next assignment; they
			// survive only as entries in ErrorResources.
			analyzeSchedule.ErrorResources = ListErrResDt;

			//"結合固定作業を結合しない"であれば、該当作業をListErrFixにAddして差し戻す
			JoinFixedIntervalActivities joinActs = new JoinFixedIntervalActivities();
			// ConvJoinActError returns the rejected fixed-interval numbers through
			// ErrorFixedIntervalNo.
			ErrCode = joinActs.JoinFIActivities(true, this);
			if (ErrCode == ConversionErrorCode.ConvErrCode.ConvJoinActError)
			{
				analyzeSchedule.ErrorFixedIntervalNo = ListErrFixDt;
				return ErrCode;
			}

			//Calendar(作業=>資源波及)情報をListActReqDateに整理
			CalendarToActRequirement calActDate = new CalendarToActRequirement();
			calActDate.CalToActReq(this);

			//CalendarをConstraintに整理
			CalendarToConRequirement calConDate = new CalendarToConRequirement();
			calConDate.CalToConReq(this);

			//Activityの移動方向を設定
			SetActivityDirection setActDirection = new SetActivityDirection();
			// OptDt is non-null here because AnalyzeSchedule rejects a missing SchedulingOption
			// before calling this method.
			ErrCode = setActDirection.SetActDirection(OptDt.SchDirection, this);

			if (ErrCode == ConversionErrorCode.ConvErrCode.CompulsoryDateError)
			{
				analyzeSchedule.ErrorActivities = ListErrActDt;
				return ErrCode;
			}

			//-----------------------
			// フロント-カムイ変換
			//-----------------------
			ConvSayakaData2Kamui convDt = new ConvSayakaData2Kamui();
			// The returned code is the result of this conversion unless an earlier step returned
			// first.
			ErrCode = convDt.ConvKamuiData(this);


			//カムイにデータを渡す
			scheduler.Resources = new List<Resource>();
			foreach (var item in ListResDt)
			{
				scheduler.Resources.Add(item);
			}
			scheduler.Activities = new List<Activity>();
			foreach (var item in ListActDt)
			{
				scheduler.Activities.Add(item);
			}
			scheduler.Constraints = new List<Constraint>();
			foreach (var item in ListConDt)
			{
				scheduler.Constraints.Add(item);
			}

			return ErrCode;
		}
	}
}
