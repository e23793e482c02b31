using System;
using AssemblyInfoEditor.VersionManagement;
using Xunit;

namespace AssemblyInfoEditor.Tests
{
    public class ManagedVersionTests
    {
        [Fact]
        public void IncrementGivesEachStyleItsValue()
        {
            // 2024-02-14 09:05 is day 45 of the year, and 17576 days 9:05:01 after the base date
            // 1975-12-31 23:59:59: a span that counted from year 1 reads 0049-02-14.
            DateTime buildStart = new DateTime(2024, 2, 14, 9, 5, 0);
            // Worked values: TimeStamp is 9:05 as 905; YearDayOfYear is 24 then day 045;
            // DeltaBaseYearDayOfYear is span year 49 then day 045; MonthAndDayStamp is month 2
            // then day 14; DeltaHours is 17576 × 24 + 9 = 421833, less 6 × 65535.
            var expected = new (IncrementStyle Style, int Value)[]
            {
                (IncrementStyle.None, 7),
                (IncrementStyle.AddOne, 8),
                (IncrementStyle.TimeStamp, 905),
                (IncrementStyle.YearStamp, 2024),
                (IncrementStyle.DeltaBaseDate, 59014),
                (IncrementStyle.YearDayOfYear, 24045),
                (IncrementStyle.DeltaBaseYearDayOfYear, 49045),
                (IncrementStyle.DeltaBaseYear, 49),
                (IncrementStyle.YearDecadeStamp, 24),
                (IncrementStyle.MonthStamp, 2),
                (IncrementStyle.DayStamp, 14),
                (IncrementStyle.MonthAndDayStamp, 214),
                // 421833 hours since the base date, wrapped to fit a version part.
                (IncrementStyle.DeltaHours, 28623),
            };
            // The table must have as many rows as IncrementStyle has values, so adding a style
            // fails this test until it gets a row.
            Assert.Equal(Enum.GetValues(typeof(IncrementStyle)).Length, expected.Length);

            foreach (var (style, value) in expected)
            {
                // Each style starts from a fresh version with both parts at 7, so None keeps 7 and
                // AddOne gives 8, and the build and revision parts show the same value.
                var version = new ManagedVersion { MajorVersion = 1, MinorVersion = 2, Build = 7, Revision = 7 };
                version.BuildIncrementStyle = style;
                version.RevisionIncrementStyle = style;
                version.Increment(buildStart);
                Assert.Equal($"1.2.{value}.{value}", version.ToString());
            }
        }

        [Fact]
        public void ConvertFromStringReadsFourPartsAndRefusesOtherShapes()
        {
            Assert.Equal("1.2.3.4", ManagedVersion.ConvertFromString("1.2.3.4").ToString());
            foreach (string version in new[] { "1.0", "1.2.3", "1.2.3.4.5" })
            {
                // xUnit's Throws matches the exact type, so a subclass of Exception would fail it;
                // two, three and five parts are all refused.
                Exception error = Assert.Throws<Exception>(() => ManagedVersion.ConvertFromString(version));
                Assert.Equal("Non-standard version format", error.Message);
            }
        }
    }
}
