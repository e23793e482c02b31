/*
 * Turns the time between two dates into a DateTime counted from the calendar's first day.
 */
using System;

namespace AssemblyInfoEditor.VersionManagement
{ 
    public static class TimeSpanHelper
    {
        public static DateTime GetDateSpanLength(DateTime date1, DateTime date2)
        {
            return new DateTime(date1.Subtract(date2).Ticks);
        }
    }
}
