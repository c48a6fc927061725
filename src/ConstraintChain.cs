/*
 * Wraps input precedence links between activities for the scheduler, resolving both ends to
 * activity wrappers and an optional link calendar to its resource. GetConstraintChains marks every
 * input link's result Empty, then drops links whose ends are missing or unknown and marks those
 * NonApply. Later passes rework links around fixed-interval groups. SetOriginalAlsoToActivities
 * tags a link and both its activities with the link's interval id, and the redirecting constructor
 * points one end at a group's combined activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    internal class ConstraintChain : Constraint
    {
        /// <summary>
        /// The input link. Results are written back to it.
        /// </summary>
        internal Models.IConstraint BaseConstraint { get; private set; }

        /// <summary>
        /// This cast throws InvalidCastException if the end is not an ActivityChain; the same holds
        /// for BaseSucceedingActivity.
        /// </summary>
        internal ActivityChain BasePrecedingActivity { get { return (ActivityChain)PrecedingActivity; } }

        internal ActivityChain BaseSucceedingActivity { get { return (ActivityChain)SucceedingActivity; } }

        internal ICalendar Calendar { get; private set; }

        internal ConvertFlag ConvertFlag { get; private set; }

        internal string FixedIntervalId { get; private set; }

        /// <summary>
        /// Copied by the plain copy constructor but not by the redirecting one.
        /// </summary>
        internal TimeSpan? FixedIntervalDuration { get; set; }

        internal bool IsPrecedingGroup { get; private set; }

        internal bool IsSucceedingGroup { get; private set; }


        /// <summary>
        /// Redirects one end of a link to the group's chain. When isPrecedingGroup is true the
        /// group replaces the predecessor, otherwise it replaces the successor.
        /// </summary>
        internal ConstraintChain(ConstraintChain source, FixedIntervalGroup fixedIntervalGroup, bool isPrecedingGroup)
            : base(isPrecedingGroup ? fixedIntervalGroup.FixedIntervalActivity : source.PrecedingActivity,
                  isPrecedingGroup ? source.SucceedingActivity : fixedIntervalGroup.FixedIntervalActivity)
        {
            // The interval id comes from the group rather than the source, and
            // FixedIntervalDuration is not copied here.
            this.Calendar = source.Calendar;
            this.ConstraintType = source.ConstraintType;
            this.Duration = source.Duration;
            this.ConvertFlag = ConvertFlag.Converted;
            this.FixedIntervalId = fixedIntervalGroup.Id;
            this.IsPrecedingGroup = isPrecedingGroup;
            this.IsSucceedingGroup = !isPrecedingGroup;
            this.BaseConstraint = source.BaseConstraint;
            this.Requirements = source.Requirements;

            this.MaxDuration = source.MaxDuration;
        }

        /// <summary>
        /// A link without a calendar leaves Requirements unset. A link with a calendar requires it
        /// to be present in the dictionary, or the constructor throws.
        /// </summary>
        private ConstraintChain(Models.IConstraint source, Activity predecessor, Activity successor, IDictionary<ICalendar, ResourceChain> calendarDictionary)
            : base(predecessor, successor)
        {
            this.BaseConstraint = source;
            this.Duration = source.Duration;
            this.Calendar = source.Calendar;
            this.ConstraintType = source.ConstraintType;
            this.FixedIntervalId = source.FixedIntervalId;

            this.MaxDuration = source.MaxDuration;

            this.ConvertFlag = ConvertFlag.NonConvert;

            if (this.Calendar != null)
            {
                ResourceChain requirementResource;
                if (calendarDictionary.TryGetValue(this.Calendar, out requirementResource))
                {
                    // The single calendar requirement is breakable and follows the activity
                    // profile.
                    this.Requirements = new List<Requirement>()
                    { new Requirement(requirementResource, RequirementProfile.Activity, Breakability.Breakable)};
                }
                else
                {
                    throw new Exceptions.CalendarMasterOnConstraintNotFoundException(source);
                }
            }
        }
        /// <summary>
        /// Plain copy with a new flag. The two items at its ends and the requirements are shared,
        /// not copied.
        /// </summary>
        internal ConstraintChain(ConstraintChain source, ConvertFlag convertFlag)
            : base(source.PrecedingActivity, source.SucceedingActivity)
        {
            this.Calendar = source.Calendar;
            this.ConstraintType = source.ConstraintType;
            this.Duration = source.Duration;
            this.FixedIntervalId = source.FixedIntervalId;
            this.IsPrecedingGroup = source.IsPrecedingGroup;
            this.IsSucceedingGroup = source.IsSucceedingGroup;
            this.FixedIntervalDuration = source.FixedIntervalDuration;
            this.BaseConstraint = source.BaseConstraint;
            this.Requirements = source.Requirements;

            this.MaxDuration = source.MaxDuration;

            this.ConvertFlag = convertFlag;
        }

        internal void InitializeConvertFlag()
        {
            this.ConvertFlag = ConvertFlag.NonConvert;
        }

        /// <summary>
        /// The link is marked Original first. If either activity already holds a different id it
        /// throws, and the predecessor may already have been updated.
        /// </summary>
        internal void SetOriginalAlsoToActivities()
        {
            this.SetOriginal();
            this.BasePrecedingActivity.SetFixedIntervalId(this);
            this.BaseSucceedingActivity.SetFixedIntervalId(this);
        }

        internal void SetOriginal()
        {
            this.ConvertFlag = ConvertFlag.Original;
        }

        internal void SetNoUseToConvertFlag()
        {
            this.ConvertFlag = ConvertFlag.NonUse;
        }

        private static ConstraintChain GetConstraintChain(Models.IConstraint constraint, IDictionary<Models.IActivity, ActivityChain> activityDictionary, IDictionary<ICalendar,ResourceChain> calendarDictionary)
        {
            ActivityChain predecessor = null;
            ActivityChain successor = null;

            // A missing end, or an end with no wrapper in the dictionary, skips the link instead
            // of throwing.
            if(constraint.PrecedingActivity == null ||
                !activityDictionary.TryGetValue(constraint.PrecedingActivity, out predecessor) ||
                constraint.SucceedingActivity == null ||
                !activityDictionary.TryGetValue(constraint.SucceedingActivity, out successor))
            {
                constraint.ConstraintResult = new Models.ConstraintResult(ConstraintStatus.NonApply);
                return null;
            }

            return new ConstraintChain(constraint, predecessor, successor, calendarDictionary);
        }

        internal static IList<ConstraintChain> GetConstraintChains(IEnumerable<Models.IConstraint> constraints, IDictionary<Models.IActivity, ActivityChain> activityDictionary,IDictionary<ICalendar, ResourceChain> calendarDictionary)
        {
            if (constraints == null)
            {
                return new List<ConstraintChain>();
            }

            // Every input link's result is reset before filtering, so the links dropped below end
            // as NonApply and all the others as Empty.
            constraints.ToList().ForEach(con => con.ConstraintResult = new Models.ConstraintResult(ConstraintStatus.Empty));

            // The List constructor enumerates the Select exactly once, so each link's NonApply
            // result is written only once.
            return new List<ConstraintChain>(constraints.Select(con => GetConstraintChain(con, activityDictionary, calendarDictionary)).Where(con => con != null));
        }
    }
}
