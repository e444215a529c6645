namespace TimeTable.Database
{
    /// <summary>
    /// Names of the working-day codes stored in School_Info.Workingday and Time_Table.cDay.
    /// </summary>
    class DaysClass
    {
        /// <summary>
        /// Returns the day name for a code such as "Mo". Any other code is returned unchanged.
        /// </summary>
        public static string GetDayName(string Day)
        {
            if (Day == "Mo") return "Monday";
            else if (Day == "Tu") return "Tuesday";
            else if (Day == "We") return "Wednesday";
            else if (Day == "Th") return "Thursday";
            else if (Day == "Fr") return "Friday";
            else if (Day == "Sa") return "Saturday";
            else if (Day == "Su") return "Sunday";
            return Day;
        }
    }
}
