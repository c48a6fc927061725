using System;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Models;
using Xunit;

namespace SayakaTests
{
    public class UtilityTests
    {
        // Monday 4 January 2027; work 8:00-12:00 and 13:00-17:00.
        internal static readonly DateTime Day = new DateTime(2027, 1, 4);

        internal static Calendar WorkingHours()
        {
            ICalendarItem Closed(int from, int to) => new CalendarItem { DateFrom = Day, DateTo = Day.AddDays(6), TimeFrom = TimeSpan.FromHours(from), TimeTo = TimeSpan.FromHours(to) };
            return new Calendar { CalendarItems = new[] { Closed(0, 8), Closed(12, 13), Closed(17, 24) } };
        }

        private readonly IUtility utility = new UtilityFactory().CreateUtility();

        [Fact]
        public void AddDateCountsOnlyWorkingTime()
        {
            var calendar = WorkingHours();
            Assert.Equal(Day.AddHours(15), utility.AddDate(Day, Day.AddDays(5), TimeSpan.FromHours(1), calendar, Day.AddHours(11), TimeSpan.FromHours(3)));
            // The span runs out one hour after the next morning's opening, not at the evening's closing.
            Assert.Equal(Day.AddDays(1).AddHours(9), utility.AddDate(Day, Day.AddDays(5), TimeSpan.FromHours(1), calendar, Day.AddHours(16), TimeSpan.FromHours(2)));
            Assert.Equal(Day.AddHours(19), utility.AddDate(Day, Day.AddDays(5), TimeSpan.FromHours(1), null, Day.AddHours(16), TimeSpan.FromHours(3)));
        }

        [Fact]
        public void SubtractDateCountsOnlyWorkingTimeAndIsSigned()
        {
            var calendar = WorkingHours();
            Assert.Equal(TimeSpan.FromHours(8), utility.SubtractDate(TimeSpan.FromHours(1), calendar, Day.AddHours(6), Day.AddHours(20)));
            Assert.Equal(TimeSpan.FromHours(-8), utility.SubtractDate(TimeSpan.FromHours(1), calendar, Day.AddHours(20), Day.AddHours(6)));
            Assert.Equal(TimeSpan.Zero, utility.SubtractDate(TimeSpan.FromHours(1), calendar, Day, Day));
            Assert.Equal(TimeSpan.FromHours(14), utility.SubtractDate(TimeSpan.FromHours(1), null, Day.AddHours(6), Day.AddHours(20)));
        }

        [Fact]
        public void TotalQuantitySumsAvailabilityInsideTheCalendar()
        {
            var resource = new Resource { ResType = ResType.Recurring, Calendar = WorkingHours(), Availabilities = new[] { new Availability(Day, Day.AddDays(2), 2) } };
            Assert.Equal(16m, utility.GetTotalQuantity(Day, Day.AddDays(2), TimeSpan.FromHours(1), resource, Day.AddHours(6), Day.AddHours(20)));
            Assert.Equal(0m, utility.GetTotalQuantity(Day, Day.AddDays(2), TimeSpan.FromHours(1), resource, Day.AddHours(20), Day.AddHours(6)));
            Assert.Equal(0m, utility.GetTotalQuantity(Day, Day.AddDays(2), TimeSpan.FromHours(1), null, Day.AddHours(6), Day.AddHours(20)));
        }
    }
}
