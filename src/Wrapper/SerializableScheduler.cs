/*
 * Holds the root of the diagnostic snapshot: the run parameters passed to Run, when and by which
 * assembly it was taken, and the lists of converted inputs. The constructor fills only the scalar
 * fields, and CreateSerializableScheduler assigns the seven lists afterwards. BinaryFormatter
 * writes every field of the graph regardless of its internal access.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper {
    /// <summary>
    /// Scheduler serializable class.
    /// </summary>
    [Serializable]
    internal class SerializableScheduler {
        /// <summary>
        /// Local time from DateTime.Now when the snapshot object is created, just before the file
        /// is written.
        /// </summary>
        internal DateTime TimeStamp;
        /// <summary>
        /// Name and version of the executing assembly, the one holding this class, joined by a
        /// single space.
        /// </summary>
        internal string Version;
        internal ScheduleDirection ScheduleDirection;
        internal LimitPattern ScheduleLimit;
        internal AlternativeMethod AlternativeSchedulePattern;
        internal DateTime Start;
        internal DateTime Finish;
        internal TimeSpan TimeUnit;
        internal DateTime TimeNow;
        internal DateTime? EqualizeStart;
        internal DateTime? EqualizeFinish;
        internal bool Secure;

        /// <summary>
        /// Null until CreateSerializableScheduler assigns them. Each then becomes a list, which is
        /// empty when the matching input was null.
        /// </summary>
        internal List<SerializableActivity> SerializableActivities;
        internal List<SerializableConstraint> SerializableConstraints;
        internal List<SerializableResource> SerializableResources;
        internal List<SerializableActivityRequirement> SerializableActivityRequirements;
        internal List<SerializableConstraintRequirement> SerializableConstraintRequirements;
        internal List<SerializableCalendar> SerializableCalendars;
        internal List<SerializableSkill> SerializableSkills;

        /// <summary>
        /// Leaves every field at its default, the lists included.
        /// </summary>
        internal SerializableScheduler() { }

        internal SerializableScheduler(
            ScheduleDirection scheduleDirection,
            LimitPattern limitPattern,
            AlternativeMethod alternativeSchedulePattern,
            DateTime start,
            DateTime finish,
            TimeSpan timeUnit,
            DateTime timeNow,
            DateTime? equalizeStart,
            DateTime? equalizeFinish,
            bool secure
        )
        {
            TimeStamp = DateTime.Now;

            // AssemblyName取得
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();

            Version = assemblyName.Name + " " + assemblyName.Version.ToString();

            ScheduleDirection = scheduleDirection;
            ScheduleLimit = limitPattern;
            AlternativeSchedulePattern = alternativeSchedulePattern;
            Start = start;
            Finish = finish;
            TimeUnit = timeUnit;
            TimeNow = timeNow;
            EqualizeStart = equalizeStart;
            EqualizeFinish = equalizeFinish;
            Secure = secure;
        }
    }
}
