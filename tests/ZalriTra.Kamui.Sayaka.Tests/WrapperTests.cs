using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Extensions.Configuration;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;
using ZalriTra.Kamui.Sayaka.Wrapper;
using Xunit;
using static SayakaTests.TestPlan;

namespace SayakaTests
{
    public class WrapperTests : IDisposable
    {
        private readonly string file = Path.GetTempFileName();

        public void Dispose() => File.Delete(file);

        private void RunWrapped(Dictionary<string, string> settings)
        {
            File.Delete(file);
            var plan = new TestPlan();
            var skill = plan.Resource(1, type: ResType.Skill);
            var alternative = plan.Resource(1);
            plan.Skills.Add(new Skill(skill, new[] { new AlternativeResource(alternative, 1, 2, 1.5m) }));
            var first = plan.Activity(1);
            var second = plan.Activity(1);
            plan.Need(first, skill);
            plan.Need(second, skill);
            plan.Link(first, second);

            var scheduler = new SchedulerFactory().CreateScheduler(true);
            ((IConfigurable)scheduler).Configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            scheduler.SetActivities(plan.Activities);
            scheduler.SetConstraints(plan.Constraints);
            scheduler.SetResources(plan.Resources);
            scheduler.SetCalendars(new[] { plan.Calendar });
            scheduler.SetActivityRequirements(plan.Requirements);
            scheduler.SetSkills(plan.Skills);
            // The inputs reach the plain scheduler, whose licence refusal comes out of the wrapper.
            Assert.Throws<LicenseNotFoundException>(() => scheduler.Run(ScheduleDirection.Backward, LimitPattern.ResourceLimitLogicLoose,
                AlternativeMethod.AlternativeSchedule, Day, Day.AddDays(5), TimeSpan.FromHours(1), Day.AddHours(8)));
        }

        [Fact]
        public void RunWritesTheInputSnapshotFirst()
        {
            RunWrapped(new Dictionary<string, string> { ["Logging:Enabled"] = "true", ["Logging:FileName"] = file });

            SerializableScheduler snapshot;
            using (var stream = File.OpenRead(file))
            {
                snapshot = (SerializableScheduler)new BinaryFormatter().Deserialize(stream);
            }
            Assert.Equal((ScheduleDirection.Backward, LimitPattern.ResourceLimitLogicLoose, AlternativeMethod.AlternativeSchedule),
                (snapshot.ScheduleDirection, snapshot.ScheduleLimit, snapshot.AlternativeSchedulePattern));
            Assert.Equal((Day, Day.AddDays(5), TimeSpan.FromHours(1), Day.AddHours(8)), (snapshot.Start, snapshot.Finish, snapshot.TimeUnit, snapshot.TimeNow));
            Assert.Equal((2, 1, 2, 2, 1, 1), (snapshot.SerializableActivities.Count, snapshot.SerializableConstraints.Count, snapshot.SerializableResources.Count,
                snapshot.SerializableActivityRequirements.Count, snapshot.SerializableCalendars.Count, snapshot.SerializableSkills.Count));

            var calendar = snapshot.SerializableCalendars.Single();
            Assert.All(snapshot.SerializableActivities, act => Assert.Same(calendar, act.Calendar));
            Assert.All(snapshot.SerializableResources, res => Assert.Same(calendar, res.serializableCalendar));
            var skill = snapshot.SerializableSkills.Single();
            Assert.All(snapshot.SerializableActivityRequirements, req => Assert.Same(skill.EquivalentResource, req.SerializableResource));
            Assert.Same(snapshot.SerializableActivities[1], snapshot.SerializableConstraints.Single().SerializableSucceedingActivity);
            var alternative = skill.Alternatives.Single();
            Assert.Equal((snapshot.SerializableResources[1], 2m, 1.5m), (alternative.Resource, alternative.QuantityRatio, alternative.DurationRatio));
        }

        [Fact]
        public void NoSnapshotWithoutLoggingOrFileName()
        {
            RunWrapped(new Dictionary<string, string>());
            Assert.False(File.Exists(file));
            RunWrapped(new Dictionary<string, string> { ["Logging:Enabled"] = "true", ["Logging:FileName"] = "" });
            Assert.False(File.Exists(file));
        }
    }
}
