/*
 * Boolean form of the current-week test. Returns true when the UserProgramWeeks parameter's
 * WeekNumber equals the week reached today, counted from its first video's CreatedOn.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Linq;

namespace FenveTro.Android
{
    public class CurrentWeekValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {            
            var result = (UserProgramWeeks)parameter;
            var results = result.UserProgramVideosList;
            var createdOn = results.FirstOrDefault().CreatedOn;
            var dayCount = (DateTime.Now.Date - createdOn.Date).Days;
            // Example: created on a Sunday, 6 days ago gives 6, which is week 1. Seven days ago
            // gives 0, which is week 7 / 7 + 1 = 2 with no extra bump.
            var dayOfWeek = dayCount % 7 + (int)createdOn.DayOfWeek;
            var weekNumber = dayCount / 7 + 1;
            if ((dayOfWeek) > 6) weekNumber++;
            if (result.WeekNumber == weekNumber)
                return true;
            return false;
        }
    }
}
