namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// スケジューリング オプション
	/// </summary>
	public class SchedulingOption
	{
		/// <summary>
		/// スケジューリングの方向
		/// </summary>
		public SchedulingDirection SchDirection;

		/// <summary>
		/// 資源制約レベル時のロジック
		/// </summary>
		public SchedulingLimit SchLimit;

		/// <summary>
		/// スルーした場合の再計算方法
		/// </summary>
		public AlternateSchPattern AltSchPattern;

		/// <summary>
		/// スケジューリング方向を表す列挙型
		/// </summary>
		public enum SchedulingDirection
		{
			/// <summary>
			/// 順方向
			/// </summary>
			Forward = 0,

			/// <summary>
			/// 逆方向
			/// </summary>
			Backward = 1,

			/// <summary>
			/// 有向スケジューリング
			/// </summary>
			ActivityDirection = 2,

			/// <summary>
			/// ボトルネック資源基準
			/// </summary>
			BottleneckForward = 3,

			/// <summary>
			/// ボトルネック資源基準
			/// </summary>
			BottleneckBackward = 4
		}

		/// <summary>
		/// 資源制約レベル時のロジックを表す列挙型
		/// </summary>
		public enum SchedulingLimit
		{
			/// <summary>
			/// 厳守
			/// </summary>
			ResourceLimitLogicStrict = 1,

			/// <summary>
			/// 寛容
			/// </summary>
			ResourceLimitLogicLoose = 2,

			/// <summary>
			/// 資源過負荷
			/// </summary>
			TimeLimitOverloadInitial = 3,

			/// <summary>
			/// 資源過負荷回避最小限
			/// </summary>
			TimeLimitOverloadMinimum = 4
		}

		/// <summary>
		/// 再計算方法を表す列挙型
		/// </summary>
		public enum AlternateSchPattern
		{
			/// <summary>
			/// 再計算を行わない
			/// </summary>
			NoAlternateSchedule = 0,

			/// <summary>
			/// 代替技能計算⇒再計算を行う
			/// </summary>
			SkillsSchedule = 1,

			/// <summary>
			/// 遅延再計算⇒再計算を行う
			/// </summary>
			DelaySchedule = 2,

			/// <summary>
			/// 代替再計算⇒再計算を行う
			/// </summary>
			AlternateSchedule = 3,

			/// <summary>
			/// 代替&遅延
			/// </summary>
			AlternateDelaySchedule = 4,

			/// <summary>
			/// 遅延&代替
			/// </summary>
			DelayAlternateSchedule = 5
		}
	}
}
