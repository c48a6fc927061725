/*
 * Builds a small scheduling problem in code and prints what the library returns for it. One
 * calendar is shared by both resources and all three activities, and it closes nights and the
 * lunch hour. The activities are chained by two constraints, and they draw on the resources
 * through four requirements. The scheduler is given calendars, resources, activities, constraints
 * and requirements before Run, with logging pointed at a file in the temporary folder whose size
 * is printed afterwards. The utility is then asked calendar and quantity questions directly, apart
 * from any run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Configuration;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;

namespace Example
{
    /// <summary>
    /// Plans three activities on two resources with the wrapped scheduler, then asks the utility about working time.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var monday = new DateTime(2027, 1, 4);
            // finish is five days after monday at midnight, and every calendar item and both
            // availabilities use monday to finish as their range.
            var finish = monday.AddDays(5);
            var hour = TimeSpan.FromHours(1);

            // Closed at night and over lunch: work 8:00-12:00 and 13:00-17:00.
            var calendar = new Calendar
            {
                CalendarItems = new ICalendarItem[]
                {
                    new CalendarItem { DateFrom = monday, DateTo = finish, TimeFrom = TimeSpan.Zero, TimeTo = TimeSpan.FromHours(8) },
                    new CalendarItem { DateFrom = monday, DateTo = finish, TimeFrom = TimeSpan.FromHours(12), TimeTo = TimeSpan.FromHours(13) },
                    new CalendarItem { DateFrom = monday, DateTo = finish, TimeFrom = TimeSpan.FromHours(17), TimeTo = TimeSpan.FromHours(24) },
                },
            };
            // Availability To is exclusive when ResourceChain fills slots, so machine holds
            // quantity 1 in each slot from monday up to, but not including, finish.
            var machine = new Resource { ResType = ResType.Recurring, Cost = 10, Calendar = calendar, Availabilities = new[] { new Availability(monday, finish, 1) } };
            // Crew holds quantity 2 per slot, which paint's requirement of 2 takes in full, while
            // weld takes 1.
            var crew = new Resource { ResType = ResType.Recurring, Cost = 5, Calendar = calendar, Availabilities = new[] { new Availability(monday, finish, 2) } };
            var cut = new Activity { Duration = TimeSpan.FromHours(3), Calendar = calendar, Priority = 1 };
            var weld = new Activity { Duration = TimeSpan.FromHours(2), Calendar = calendar, Priority = 2 };
            var paint = new Activity { Duration = TimeSpan.FromHours(4), Calendar = calendar, Priority = 3 };

            var scheduler = new SchedulerFactory().CreateScheduler(true);
            var snapshot = Path.Combine(Path.GetTempPath(), "sayaka-example.bin");
            ((IConfigurable)scheduler).Configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["Logging:Enabled"] = "true", ["Logging:FileName"] = snapshot })
                .Build();
            scheduler.SetCalendars(new[] { calendar });
            scheduler.SetResources(new[] { machine, crew });
            scheduler.SetActivities(new[] { cut, weld, paint });
            // The cut-to-weld link has a one-hour Duration, and the weld-to-paint link leaves
            // Duration at zero.
            scheduler.SetConstraints(new[]
            {
                new Constraint { PrecedingActivity = cut, SucceedingActivity = weld, Duration = hour },
                new Constraint { PrecedingActivity = weld, SucceedingActivity = paint },
            });
            // weld is the only activity needing both resources, so it shares the single machine
            // with cut and shares crew with paint.
            scheduler.SetActivityRequirements(new[]
            {
                new ActivityRequirement { Activity = cut, Resource = machine, Quantity = 1, IsBreakable = true },
                new ActivityRequirement { Activity = weld, Resource = machine, Quantity = 1, IsBreakable = true },
                new ActivityRequirement { Activity = weld, Resource = crew, Quantity = 1, IsBreakable = true },
                new ActivityRequirement { Activity = paint, Resource = crew, Quantity = 2, IsBreakable = true },
            });
            // Only LicenseNotFoundException is caught, so any other exception from Run is
            // unhandled and ends Main.
            try
            {
                Console.WriteLine("Run: " + scheduler.Run(ScheduleDirection.Forward, LimitPattern.ResourceLimitLogicStrict,
                    AlternativeMethod.NonAlternativeSchedule, monday, finish, hour, monday));
            }
            catch (LicenseNotFoundException e)
            {
                Console.WriteLine($"Run: {e.GetType().Name}: {e.Message}");
            }
            // FileInfo.Length throws FileNotFoundException when nothing exists at the snapshot
            // path, so this line expects the logging setup to have written the file.
            Console.WriteLine($"Input snapshot: {snapshot} ({new FileInfo(snapshot).Length} bytes)");

            var utility = new UtilityFactory().CreateUtility();
            // 11:00 plus 3 hours is 14:00 in clock time, but with 12:00 to 13:00 closed, counting
            // only open hours gives 15:00.
            Console.WriteLine($"AddDate(Monday 11:00 + 3 h) = {utility.AddDate(monday, finish, hour, calendar, monday.AddHours(11), TimeSpan.FromHours(3))}");
            // The span is 14 clock hours, of which 8 fall in the open periods 8:00–12:00 and
            // 13:00–17:00.
            Console.WriteLine($"SubtractDate(Monday 6:00 to 20:00) = {utility.SubtractDate(hour, calendar, monday.AddHours(6), monday.AddHours(20))}");
            // At crew's 2 per hourly slot, the 14 slots hold 28 before any closure, or 16 if only
            // the 8 open hours count.
            Console.WriteLine($"GetTotalQuantity(crew, Monday 6:00 to 20:00) = {utility.GetTotalQuantity(monday, finish, hour, crew, monday.AddHours(6), monday.AddHours(20))}");
        }
    }
}
