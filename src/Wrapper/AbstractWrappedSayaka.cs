/*
 * Forwards scheduling inputs to an engine supplied by a subclass. When the Logging configuration
 * section enables it, it first writes a binary snapshot of every input and run parameter to a
 * file. The Set methods only store references, and nothing reaches the engine until Run. Run
 * optionally takes the snapshot, then pushes all stored inputs to RawScheduler and runs it. The
 * snapshot maps each input object to a Serializable counterpart and resolves cross references
 * through dictionaries, so shared calendars, resources, activities and constraints point to one
 * snapshot object. The result getters delegate straight to the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Extensions.Configuration;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// Holds inputs between the Set calls and Run, then forwards everything to whatever engine a
    /// subclass returns from RawScheduler.
    /// </summary>
    public abstract class AbstractWrappedSayaka : IScheduler, IConfigurable
    {
        #region inner variable
        /// <summary>
        /// Input collections as last handed in. Each stays null until its setter is called; the
        /// snapshot treats null as empty, while Run passes it to the engine unchanged.
        /// </summary>
        private IEnumerable<IActivity> InnerActivities;
        private IEnumerable<IConstraint> InnerConstraints;
        private IEnumerable<IResource> InnerResources;
        private IEnumerable<IActivityRequirement> InnerActivityRequirements;
        private IEnumerable<IConstraintRequirement> InnerConstraintRequirements;
        private IEnumerable<ICalendar> InnerCalendars;
        private IEnumerable<ISkill> InnerSkills;
        /// <summary>
        /// Passed to the engine on every Run and not written to the snapshot.
        /// </summary>
        private ISetupManager SetupManager;
        /// <summary>
        /// Both keys are forwarded to the engine on Run and are never written to the snapshot file.
        /// </summary>
        private string LicenseKey;
        private string ProtectKey;
        #endregion

        /// <summary>
        /// Read on every forwarding call, including the result getters. An implementation therefore
        /// needs to return the same engine each time, so that results come from the run that
        /// produced them.
        /// </summary>
        protected abstract IScheduler RawScheduler { get; }

        /// <summary>
        /// Consulted on every Run. When it is null, GetLoggingConfiguration returns null and no
        /// snapshot is written.
        /// </summary>
        public IConfiguration Configuration { get; set; }

        #region setter and something used for scheduler
        /// <summary>
        /// Each setter only keeps the reference, with no copy or check. A later call replaces the
        /// earlier value, and nothing reaches the engine until Run.
        /// </summary>
        public void SetActivities(IEnumerable<IActivity> activities)
        {
            InnerActivities = activities;
        }
        public void SetConstraints(IEnumerable<IConstraint> constraints)
        {
            InnerConstraints = constraints;
        }
        public void SetResources(IEnumerable<IResource> resources)
        {
            InnerResources = resources;
        }
        public void SetActivityRequirements(IEnumerable<IActivityRequirement> requirements)
        {
            InnerActivityRequirements = requirements;
        }
        public void SetConstraintRequirements(IEnumerable<IConstraintRequirement> requirements)
        {
            InnerConstraintRequirements = requirements;
        }
        public void SetCalendars(IEnumerable<ICalendar> calendars)
        {
            InnerCalendars = calendars;
        }
        public void SetSkills(IEnumerable<ISkill> skills)
        {
            InnerSkills = skills;
        }
        /// <summary>
        /// Both keys are replaced together; Run hands them to the engine after the data
        /// collections.
        /// </summary>
        public void SetLicenseKeys(string licenseKey, string protectKey)
        {
            LicenseKey = licenseKey;
            ProtectKey = protectKey;
        }
        public void SetSetupManager(ISetupManager setupManager)
        {
            SetupManager = setupManager;
        }

        /// <summary>
        /// The snapshot is taken before any input is pushed, so an exception while writing the file
        /// ends Run before the engine is touched. The comparison delegate and stretchDelay go to
        /// the engine but are not recorded in the snapshot.
        /// </summary>
        public ResultCode Run(ScheduleDirection schDirection,
            LimitPattern schLimit,
            AlternativeMethod alternativeSchPattern,
            DateTime start,
            DateTime finish,
            TimeSpan timeUnit,
            DateTime timeNow,
            Comparison<IActivityPrioritization> comparison,
            DateTime? equalizeStart = null,
            DateTime? equalizeFinish = null,
            bool secure = false,
            bool stretchDelay = true)
        {
            if (LogSaveEnabled())
            {
                Intercept(schDirection, schLimit, alternativeSchPattern, start, finish, timeUnit, timeNow, equalizeStart, equalizeFinish, secure);
            }

            // scheduler initialize
            RawScheduler.SetActivities(InnerActivities);
            // All inputs are pushed on every Run, so collections replaced through the setters
            // between runs reach the engine the next time.
            RawScheduler.SetActivityRequirements(InnerActivityRequirements);
            RawScheduler.SetCalendars(InnerCalendars);
            RawScheduler.SetConstraintRequirements(InnerConstraintRequirements);
            RawScheduler.SetConstraints(InnerConstraints);
            RawScheduler.SetResources(InnerResources);
            RawScheduler.SetSkills(InnerSkills);
            RawScheduler.SetLicenseKeys(LicenseKey, ProtectKey);
            RawScheduler.SetSetupManager(SetupManager);

            // run
            return RawScheduler.Run(schDirection, schLimit, alternativeSchPattern, start, finish, timeUnit, timeNow, comparison, equalizeStart, equalizeFinish, secure, stretchDelay);
        }

        /// <summary>
        /// Writes the snapshot. It returns quietly when no configuration can be read or the file
        /// name is empty; otherwise it builds the object graph and serializes it with
        /// BinaryFormatter.
        /// </summary>
        private void Intercept(
            ScheduleDirection scheduleDirection,
            LimitPattern limitPattern,
            AlternativeMethod alternativeSchPattern,
            DateTime start,
            DateTime finish,
            TimeSpan timeUnit,
            DateTime timeNow,
            DateTime? equalizeStart,
            DateTime? equalizeFinish,
            bool secure
            )
        {

            var loggingConfiguration = GetLoggingConfiguration();
            if (loggingConfiguration == null)
            {
                return;
            }

            // An explicitly empty FileName skips the snapshot even when Enabled is true. An absent
            // key keeps the default name from LoggingConfiguration.
            if (string.IsNullOrEmpty(loggingConfiguration?.FileName))
            {
                return;
            }

            var serializableObject = CreateSerializableScheduler(
                scheduleDirection,
                limitPattern,
                alternativeSchPattern,
                start, finish,
                timeUnit,
                timeNow,
                equalizeStart,
                equalizeFinish,
                secure
            );

            var formatter = new BinaryFormatter();
            // FileMode.Create truncates an existing file, so each Run overwrites the previous
            // snapshot. FileShare.None makes a concurrent open of the same file fail with an
            // IOException. A relative name resolves against the process's current directory.
            using (var fs = new FileStream(loggingConfiguration.FileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                formatter.Serialize(fs, serializableObject);
            }
        }

        /// <summary>
        /// Builds the snapshot in dependency order: calendars first, then resources and activities
        /// that point at calendars, then requirements and constraints that point at those, and
        /// skills last. Lookups go through dictionaries keyed by the input objects, so several
        /// inputs sharing one calendar or resource end up pointing at the same snapshot object.
        /// </summary>
        private SerializableScheduler CreateSerializableScheduler(
            ScheduleDirection scheduleDirection,
            LimitPattern limitPattern,
            AlternativeMethod alternativeSchPattern,
            DateTime start,
            DateTime finish,
            TimeSpan timeUnit,
            DateTime timeNow,
            DateTime? equalizeStart,
            DateTime? equalizeFinish,
            bool secure
        )
        {
            var serializableObject = new SerializableScheduler(
                scheduleDirection,
                limitPattern,
                alternativeSchPattern,
                start, finish,
                timeUnit,
                timeNow,
                equalizeStart,
                equalizeFinish,
                secure
            );

            // calendars
            var calendarList = new Dictionary<ICalendar, SerializableCalendar>();
            // Dictionary.Add throws ArgumentException when the same calendar appears twice in the
            // input, which aborts the snapshot and therefore Run. The same holds for resources,
            // activities and constraints below.
            if (InnerCalendars != null)
            {
                foreach (var calendar in InnerCalendars)
                {
                    var serializableCalendar = new SerializableCalendar(calendar);
                    calendarList.Add(calendar, serializableCalendar);
                }
            }

            serializableObject.SerializableCalendars = calendarList.Values.ToList();


            var resourceList = new Dictionary<IResource, SerializableResource>();
            if (InnerResources != null)
            {
                foreach (var resource in InnerResources)
                {
                    SerializableCalendar calendar = null;

                    if (resource.Calendar != null)
                    {
                        // A calendar that is not among the calendar inputs is not found and leaves
                        // null, so the snapshot records the resource without a calendar instead of
                        // failing.
                        calendarList.TryGetValue(resource.Calendar, out calendar);
                    }

                    var serializableResource = new SerializableResource(resource, calendar);
                    resourceList.Add(resource, serializableResource);
                }
            }
            serializableObject.SerializableResources = resourceList.Values.ToList();

            var activityList = new Dictionary<IActivity, SerializableActivity>();
            if (InnerActivities != null)
            {
                foreach (var activity in InnerActivities)
                {
                    SerializableCalendar startCalendar = null;
                    SerializableCalendar calendar = null;

                    // StartLimit is a calendar and is resolved the same way. Either lookup yields
                    // null when that calendar was not handed in.
                    if (activity.StartLimit != null)
                    {
                        calendarList.TryGetValue(activity.StartLimit, out startCalendar);
                    }

                    if (activity.Calendar != null)
                    {
                        calendarList.TryGetValue(activity.Calendar, out calendar);
                    }

                    var serializableActivity = new SerializableActivity(activity, startCalendar, calendar);
                    activityList.Add(activity, serializableActivity);
                }
            }
            serializableObject.SerializableActivities = activityList.Values.ToList();

            // Requirements go into a plain list because nothing later refers to them, and
            // duplicates are kept.
            var activityRequirementList = new List<SerializableActivityRequirement>();
            if (InnerActivityRequirements != null)
            {
                foreach (var ar in InnerActivityRequirements)
                {
                    SerializableActivity serializableActivity = null;
                    SerializableResource serializableResource = null;

                    if (ar.Activity != null)
                    {
                        // An activity or resource missing from the earlier maps leaves its
                        // reference null in the snapshot requirement.
                        activityList.TryGetValue(ar.Activity, out serializableActivity);
                    }

                    if (ar.Resource != null)
                    {
                        resourceList.TryGetValue(ar.Resource, out serializableResource);
                    }

                    var serializableActivityRequirement = new SerializableActivityRequirement(ar, serializableActivity, serializableResource);
                    activityRequirementList.Add(serializableActivityRequirement);
                }
            }
            serializableObject.SerializableActivityRequirements = activityRequirementList;

            // Constraints are mapped because the constraint requirements below resolve against
            // this dictionary.
            var constraintList = new Dictionary<IConstraint, SerializableConstraint>();
            if (InnerConstraints != null)
            {
                foreach (var c in InnerConstraints)
                {
                    SerializableActivity preceding = null;
                    SerializableActivity succeeding = null;
                    SerializableCalendar calendar = null;

                    if (c.PrecedingActivity != null)
                    {
                        activityList.TryGetValue(c.PrecedingActivity, out preceding);
                    }

                    if (c.SucceedingActivity != null)
                    {
                        activityList.TryGetValue(c.SucceedingActivity, out succeeding);
                    }

                    if (c.Calendar != null)
                    {
                        calendarList.TryGetValue(c.Calendar, out calendar);
                    }

                    var serializableConstraint = new SerializableConstraint(c, preceding, succeeding, calendar);
                    constraintList.Add(c, serializableConstraint);
                }
            }
            serializableObject.SerializableConstraints = constraintList.Values.ToList();

            var constraintRequirementList = new List<SerializableConstraintRequirement>();
            if (InnerConstraintRequirements != null)
            {
                foreach (var cr in InnerConstraintRequirements)
                {
                    SerializableConstraint constraint = null;
                    SerializableResource resource = null;

                    if (cr.Constraint != null)
                    {
                        constraintList.TryGetValue(cr.Constraint, out constraint);
                    }

                    if (cr.Resource != null)
                    {
                        resourceList.TryGetValue(cr.Resource, out resource);
                    }

                    var serializableConstraintRequirement = new SerializableConstraintRequirement(cr, constraint, resource);
                    constraintRequirementList.Add(serializableConstraintRequirement);
                }
            }
            serializableObject.SerializableConstraintRequirements = constraintRequirementList;

            var skillList = new List<SerializableSkill>();
            if (InnerSkills != null)
            {
                foreach (var s in InnerSkills)
                {
                    SerializableResource resource = null;

                    if (s.EquivalentResource != null)
                    {
                        resourceList.TryGetValue(s.EquivalentResource, out resource);
                    }

                    var alternatives = new List<SerializableAlternativeResource>();

                    // A skill with null Alternatives is recorded with an empty list.
                    if (s.Alternatives != null)
                    {
                        foreach (var a in s.Alternatives)
                        {
                            SerializableResource alternativeResource = null;

                            if (a.Resource != null)
                            {
                                resourceList.TryGetValue(a.Resource, out alternativeResource);
                            }

                            alternatives.Add(new SerializableAlternativeResource(a, alternativeResource));
                        }
                    }

                    skillList.Add(new SerializableSkill(s, resource, alternatives));
                }
            }
            serializableObject.SerializableSkills = skillList;

            return serializableObject;
        }

        #endregion

        #region for get analysis result

        /// <summary>
        /// The result getters forward straight to RawScheduler and keep no state here.
        /// </summary>
        public IEnumerable<IWCSActivity> GetSetupActivities()
        {
            return RawScheduler.GetSetupActivities();
        }

        public IEnumerable<IActivityRequirement> GetSetupActivityRequirements()
        {
            return RawScheduler.GetSetupActivityRequirements();
        }

        public decimal GetTotalOverloadCost() => RawScheduler.GetTotalOverloadCost();

        public decimal GetMaxOverloadCost() => RawScheduler.GetMaxOverloadCost();

        public decimal GetTotalLoadCost() => RawScheduler.GetTotalLoadCost();

        public decimal GetTotalRemainingCost() => RawScheduler.GetTotalRemainingCost();

        #endregion

        /// <summary>
        /// False when Configuration is null, when the Logging section binds to nothing, or when
        /// Enabled is absent or false.
        /// </summary>
        private bool LogSaveEnabled()
        {
            return GetLoggingConfiguration()?.Enabled ?? false;
        }

        private LoggingConfiguration GetLoggingConfiguration()
        {
            // GetSection returns a section object even for a missing key, so this null check only
            // catches a null Configuration. Get then yields null when the section is missing.
            var loggingConfig = Configuration?.GetSection("Logging");
            if (loggingConfig == null)
            {
                return null;
            }

            return loggingConfig.Get<LoggingConfiguration>();
        }

        /// <summary>
        /// Bound from the Logging section; the binder ignores keys that do not match these
        /// properties. Example: a section containing only Enabled set to true binds FileName to
        /// log.bin, so each Run writes log.bin in the current directory.
        /// </summary>
        internal class LoggingConfiguration
        {
            public bool Enabled { get; set; } = false;
            public string FileName { get; set; } = "log.bin";
        }
    }
}
