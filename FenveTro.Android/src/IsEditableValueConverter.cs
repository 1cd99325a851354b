/*
 * Returns true when the parameter's DayNumber is on or after today's weekday, counted in whole
 * days from the weekday the video was created.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using FenveTro.MVVM.Models;
using FenveTro.MVVM;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.Android
{
    public class IsEditableValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = (UserProgramVideos)parameter;
            var createdOn = result.CreatedOn;
            var dayCount = (DateTime.Now.Date - createdOn.Date).Days;
            var dayOfWeek = dayCount % 7 + (int)createdOn.DayOfWeek;
            var weekNumber = dayCount / 7 + 1;
            if ((dayOfWeek) > 6) weekNumber++;
            // Example: created on a Friday (5) and viewed 3 days later gives 3 + 5 = 8, which
            // wraps to 1, so a DayNumber of 1 or more yields true.
            var isAfter = (result.DayNumber >= dayOfWeek % 7);
            return isAfter;
        }
    }
}
