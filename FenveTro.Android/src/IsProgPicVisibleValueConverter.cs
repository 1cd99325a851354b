/*
 * Decides whether a progress-picture element is visible for a program video, based on its points
 * value and the day it falls on.
 */
using System;
using System.Globalization;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class IsProgPicVisibleValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return false;

            var points_i = (int)value;
            var model = (UserProgramVideos)parameter;

            // Hidden when there is no model, the model is a weekly guide, or points is -1.
            if (model == null || model.IsWeeklyGuide || points_i == -1) return false;

            var createdOn = model.CreatedOn;
            var dayCount = (DateTime.Now.Date - createdOn.Date).Days;
            var dayOfWeek = dayCount % 7 + (int)createdOn.DayOfWeek;
            var currentDayInWeek = dayOfWeek % 7;
            var weekNumber = dayCount / 7 + 1;
            // Example: created on a Wednesday, 12 days ago, gives currentDayInWeek 1 and week 3.
            if ((dayOfWeek) > 6) weekNumber++;

            var isCurrent = model.UserProgramDays.IsPassed;

            // In the first week, days earlier than the creation weekday come before the program
            // start and stay hidden.
            if(weekNumber == 1 && (int)createdOn.DayOfWeek > model.DayNumber)
            {
                return false;
            }

            // isCurrent holds IsPassed, so passed days are shown. A day not yet passed is shown
            // only if it is today's weekday and points is non-zero.
            if (!isCurrent)
            {
                if (model.DayNumber == currentDayInWeek && points_i != 0)
                {
                    return true;
                } 
                else return false;
            }

            return true;
        }
    }
}
