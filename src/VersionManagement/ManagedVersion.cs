/*
 * Holds a four-part version and the rules for generating its build and revision numbers. Increment
 * replaces Build and Revision, each by its own increment style, from one build start time.
 * ConvertFromString parses a typed version and ToString gives it back in the same dotted form.
 */
using System;

namespace AssemblyInfoEditor.VersionManagement
{
    public class ManagedVersion
    {
        public IncrementStyle BuildIncrementStyle { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
        public IncrementStyle RevisionIncrementStyle { get; set; }

        /// <summary>
        /// The fixed base that the delta styles count from; every instance gets the same value in
        /// the constructor.
        /// </summary>
        private DateTime BaseDifferenceDate { get; set; }

        public ManagedVersion()
        {
            BaseDifferenceDate = new DateTime(1975, 12, 31, 23, 59, 59);
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", MajorVersion, MinorVersion, Build, Revision);
        }

        public void Increment(DateTime buildStart)
        {
            // Both parts use the same buildStart, so a build and revision generated together agree
            // on the time.
            Build = CalculateIncrementation(Build, buildStart, BuildIncrementStyle);
            Revision = CalculateIncrementation(Revision, buildStart, RevisionIncrementStyle);
        }

        private int CalculateIncrementation(int baseValue, DateTime buildStart, IncrementStyle incrementStyle)
        {
            int yearDelta = buildStart.Year - BaseDifferenceDate.Year;

            switch (incrementStyle)
            {
                case IncrementStyle.None:
                    return baseValue;
                case IncrementStyle.AddOne:
                    return baseValue + 1;
                case IncrementStyle.DayStamp:
                    return buildStart.Day;
                case IncrementStyle.DeltaBaseDate:
                    // The elapsed time is turned into a DateTime counted from the calendar's first
                    // day; its Year times 12 plus its Month, followed by its Day as two digits,
                    // forms the number.
                    var difference = TimeSpanHelper.GetDateSpanLength(buildStart, BaseDifferenceDate);
                    return int.Parse(string.Format("{0}{1:00}", (difference.Year * 12 + difference.Month), difference.Day));
                case IncrementStyle.DeltaBaseYear:
                    return yearDelta;
                case IncrementStyle.DeltaBaseYearDayOfYear:
                    // Years since the base year, then the day of year as three digits: 49 years
                    // and day 32 give 49032.
                    return int.Parse(string.Format("{0}{1:000}", yearDelta, buildStart.DayOfYear));
                case IncrementStyle.MonthAndDayStamp:
                    return int.Parse(string.Format("{0}{1}", buildStart.Month, buildStart.Day));
                case IncrementStyle.MonthStamp:
                    return buildStart.Month;
                case IncrementStyle.TimeStamp:
                    // Hour and minute as two digits each, so 14:05 gives 1405, and 09:30 gives 930
                    // once parsed.
                    return int.Parse(string.Format("{0:00}{1:00}", buildStart.Hour, buildStart.Minute));
                case IncrementStyle.YearDayOfYear:
                    // Two-digit year, then the day of year as three digits: a year ending in 24 on
                    // day 32 gives 24032.
                    return int.Parse(string.Format("{0}{1:000}", buildStart.ToString("yy"), buildStart.DayOfYear));
                case IncrementStyle.YearDecadeStamp:
                    return int.Parse(buildStart.ToString("yy"));
                case IncrementStyle.YearStamp:
                    return buildStart.Year;
                case IncrementStyle.DeltaHours:
                    // Hours since the base date, wrapped to the 0 to 65534 that a version part allows.
                    return (int)buildStart.Subtract(BaseDifferenceDate).TotalHours % 65535;
            }

            // Styles not handled above produce 0.
            return 0;
        }

        public static ManagedVersion ConvertFromString(string version)
        {
            ManagedVersion retVal = new ManagedVersion();
            string[] parts = version.Split('.');

            // Exactly four dot-separated parts are accepted; each goes through int.Parse, so a
            // part that is not a number throws FormatException.
            if (parts.Length == 4)
            {
                retVal.MajorVersion = int.Parse(parts[0]);
                retVal.MinorVersion = int.Parse(parts[1]);
                retVal.Build = int.Parse(parts[2]);
                retVal.Revision = int.Parse(parts[3]);
            }
            else
            {
                throw new Exception("Non-standard version format");
            }

            return retVal;
        }
    }
}
