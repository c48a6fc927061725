/*
 * Defines the shared shape of an activity's results: analysis figures such as float and early and
 * late dates, followed by the scheduling results. Subclasses supply the abstract members and fill
 * the dates through the protected setters. They do this by implementing the SetAnalysisResults and
 * SetSchedulingResults overloads. One overload of each takes a single analyzed or scheduled
 * activity. The other merges an ActivityChain back into one result with the Scheduler's help.
 * CompulsoryDateError is kept here and can only change from false to true.
 */
using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    #region Activity

    /// <summary>
    /// Every date and duration stays null until a subclass sets it through its protected setter.
    /// Callers therefore need to handle missing values for any phase whose results were not
    /// applied.
    /// </summary>
    internal abstract class ActivityResult : IActivityResult
    {
        #region Analysis

        /// <summary>
        /// Mirror delegate status.
        /// </summary>
        public abstract Direction AnalyzedDirection { get; }

        /// <summary>
        /// Total float time.
        /// </summary>
        public abstract TimeSpan? TotalFloat { get; }

        /// <summary>
        /// Free float time.
        /// </summary>
        public abstract TimeSpan? FreeFloat { get; }

        /// <summary>
        /// Flag to indicate the activity has no limitation.
        /// </summary>
        public abstract bool Loop { get; }

        /// <summary>
        /// Current activity schedule order.
        /// </summary>
        public abstract int ScheduleOrder { get; }

        /// <summary>
        /// Get early finish result.
        /// </summary>
        public DateTime? EarlyFinish { get; protected set; }

        /// <summary>
        /// Get early start result.
        /// </summary>
        public DateTime? EarlyStart { get; protected set; }

        /// <summary>
        /// Get late finish result.
        /// </summary>
        public DateTime? LateFinish { get; protected set; }

        /// <summary>
        /// Get late start result.
        /// </summary>
        public DateTime? LateStart { get; protected set; }

        /// <summary>
        /// Get scheduled duration.
        /// </summary>
        public TimeSpan? ScheduledDuration { get; protected set; }

        /// <summary>
        /// Get scheduled start.
        /// </summary>
        public DateTime? ScheduledStart { get; protected set; }

        /// <summary>
        /// Get scheduled finish.
        /// </summary>
        public DateTime? ScheduledFinish { get; protected set; }

        /// <summary>
        /// Get scheduled early start.
        /// </summary>
        public DateTime? ScheduledEarlyStart { get; protected set; }

        /// <summary>
        /// Get scheduled late finish.
        /// </summary>
        public DateTime? ScheduledLateFinish { get; protected set; }

        #endregion

        #region Scheduling

        /// <summary>
        /// Abstract, so each subclass decides how its schedule status is derived from the results
        /// it received.
        /// </summary>
        public abstract ScheduleStatus Status { get; }

        /// <summary>
        /// Get scheduled resource requirements.
        /// This method does not contain SplitResourceAssignment or SplitPartialAssignment.
        /// </summary>
        public abstract IEnumerable<IRequirement> ScheduledRequirements { get; }

        /// <summary>
        /// Get compulsory date error occurred status.
        /// </summary>
        public bool CompulsoryDateError { get; private set; }

        /// <summary>
        /// Set analysis result.
        /// </summary>
        /// <param name="analyzedActivity"></param>
        internal abstract void SetAnalysisResults(AnalyzedActivity analyzedActivity);

        /// <summary>
        /// Convert activity chain result to one activity result.
        /// </summary>
        /// <param name="originalActivity"></param>
        /// <param name="scheduler"></param>
        internal abstract void SetAnalysisResults(ActivityChain originalActivity, Scheduler scheduler);

        /// <summary>
        /// Set scheduling result.
        /// </summary>
        /// <param name="scheduledActivity"></param>
        internal abstract void SetSchedulingResults(ScheduledActivity scheduledActivity);

        /// <summary>
        /// Convert activity chain result to one activity result.
        /// </summary>
        /// <param name="originalActivity"></param>
        /// <param name="scheduler"></param>
        internal abstract void SetSchedulingResults(ActivityChain originalActivity, Scheduler scheduler);

        /// <summary>
        /// The only writer of CompulsoryDateError. Nothing clears the flag, so once set it stays
        /// true for the life of the object, however many times results are applied afterwards.
        /// </summary>
        internal void SetCompulsoryDateError() => CompulsoryDateError = true;

        #endregion

    }

    #endregion

}
