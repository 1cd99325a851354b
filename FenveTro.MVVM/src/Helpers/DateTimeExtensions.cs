using System;

namespace FenveTro.MVVM.Helpers
{
    public static class DateTimeExtensions
    {
        /// <summary>Workouts cached on the device before this time are too old to be sent to the service.</summary>
        public static DateTime OldestCacheDate => DateTime.Now.AddDays(-30);

        /// <summary>
        /// True when the program day (day of week 0-6 in week weekNumber) lies before today's
        /// position (currentDayOfWeek in currentWeek).
        /// </summary>
        public static bool IsDayPassed(int day, int weekNumber, int currentWeek, int currentDayOfWeek)
        {
            return weekNumber < currentWeek || (weekNumber == currentWeek && day < currentDayOfWeek);
        }
    }
}
