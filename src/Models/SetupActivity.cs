/*
 * Internal activity used to build pass-through activities, taking its calendar from a parent
 * activity and fixing every other scheduling input. It has no compulsory or target dates, no start
 * limit, priority 0 and is never a bottleneck. Direction and Duration are set nowhere, so they
 * keep their default values.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 段取り工程（通過点工程を作るために内部で生成する）
    /// </summary>
    internal class SetupActivity : IActivity
    {
        // 工程結果
        public IActivityResult ActivityResult { get; set; }
        // 親工程
        private IActivity Master { get; }

        /// <summary>
        /// Read from the parent on each access, so the parent must be non-null.
        /// </summary>
        public ICalendar Calendar { get { return Master.Calendar; } }
        public System.DateTime? CompulsoryFinish { get { return null; } }
        public System.DateTime? CompulsoryStart { get { return null; } }
        public Direction Direction { get; }
        public TimeSpan Duration { get; }
        public bool IsBottleneck { get { return false; } }
        public int Priority { get { return 0; } }
        public ICalendar StartLimit { get { return null; } }
        public System.DateTime? TargetFinishLate { get { return null; } }
        public System.DateTime? TargetStartEarly { get { return null; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="master">親工程</param>
        /// <param name="result">工程結果</param>
        public SetupActivity(IActivity master, IActivityResult result)
        {
            // The result can be replaced later because ActivityResult has a public setter.
            this.Master = master;
            this.ActivityResult = result;
        }
    }
}
