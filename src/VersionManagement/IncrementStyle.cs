namespace AssemblyInfoEditor.VersionManagement
{
    /// <summary>
    /// This enum defins the type of versioning used for build and revisions
    /// of the version numbers.
    /// </summary>
    public enum IncrementStyle
    {
        /// <summary>
        /// Values are stored in project variables by name through ToString and read back with
        /// Enum.Parse, so renaming a member breaks saved settings while renumbering does not.
        /// </summary>
        AddOne = 0,
        TimeStamp = 1,
        YearStamp = 2,
        DeltaBaseDate = 3,
        YearDayOfYear = 4,
        DeltaBaseYearDayOfYear = 5,
        DeltaBaseYear = 6,
        YearDecadeStamp = 7,
        MonthStamp = 8,
        DayStamp = 9,
        MonthAndDayStamp = 10,
        DeltaHours = 11,
        None = 12
    };
}
