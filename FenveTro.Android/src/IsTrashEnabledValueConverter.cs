/*
 * Enables a delete control for a program video unless its points are -1 or its program day has
 * passed.
 */
using System;
using System.Globalization;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.Android
{
    public class IsTrashEnabledValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var points = (int)value;
            var selectedItem = (UserProgramVideos)parameter;

            if (points == -1) return false;

            var createdOn = selectedItem.CreatedOn;
            var dayCount = (DateTime.Now.Date - createdOn.Date).Days;
            var dayOfWeek = dayCount % 7 + (int)createdOn.DayOfWeek;
            var currentDayInWeek = dayOfWeek % 7;
            var weekNumber = dayCount / 7 + 1;
            if ((dayOfWeek) > 6) weekNumber++;

            // The returned result depends only on points and IsPassed.
            var isCurrent = selectedItem.UserProgramDays.IsPassed;

            return !isCurrent;
        }

        /// <summary>
        /// A day counts as passed when its week is earlier, or it is in the same week with an
        /// earlier day; the current day itself is not passed. Example: week 2 day 3 against current
        /// week 2 day 4 gives true.
        /// </summary>
        public bool IsDayPassed(int day, int weekNumber, int currentWeekNumber, int currentDayInWeek)
        {
            if (weekNumber < currentWeekNumber || (weekNumber == currentWeekNumber && day < currentDayInWeek))
            {
                return true;
            }
            else return false;
        }
    }
}
