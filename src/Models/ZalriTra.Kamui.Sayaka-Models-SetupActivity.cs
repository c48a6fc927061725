/*
 * Describes a setup step as an IActivity. Its calendar comes from a master activity and its result
 * is given at construction. Both compulsory dates, both target dates and the start limit are fixed
 * to null, the priority is fixed to 0, and the bottleneck flag is fixed to false.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
	using ZalriTra.Kamui.Sayaka;

	class SetupActivity : IActivity
    {
        public IActivityResult ActivityResult { get; set; }

        public ICalendar Calendar
        {
            get
            {
                // The calendar is read from the master on every access, so it follows the master
                // and needs a non-null master.
                return Master.Calendar;
            }
        }

        public DateTime? CompulsoryFinish
        {
            get
            {
                return null;
            }
        }

        public DateTime? CompulsoryStart
        {
            get
            {
                return null;
            }
        }

        public Direction Direction { get; private set; }

        public TimeSpan Duration { get; private set; }

        public bool IsBottleneck
        {
            get
            {
                return false;
            }
        }

        public int Priority
        {
            get
            {
                return 0;
            }
        }

        public ICalendar StartLimit
        {
            get
            {
                return null;
            }
        }

        public DateTime? TargetFinishLate
        {
            get
            {
                return null;
            }
        }

        public DateTime? TargetStartEarly
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Set only by the constructor; Calendar is the only member that reads it.
        /// </summary>
        private IActivity Master { get; set; }

        public SetupActivity(IActivity master, IActivityResult result)
        {
            this.Master = master;
            this.ActivityResult = result;

        }
    }
}
