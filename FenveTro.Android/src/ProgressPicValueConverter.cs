/*
 * Picks a status image for a program task. The bound value is the task's completion status as an
 * integer, and the parameter is the task itself. Weekly guide tasks get no image. Missed, partial
 * and completed statuses map to bitmaps held on Session, and pending, not started or any other
 * status returns null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Android.Graphics;

namespace FenveTro.Android
{
    public class ProgressPicValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a UserProgramVideos and the value a boxed int; any other type
            // throws on these casts, because nothing in this method catches.
            var task = (MVVM.Models.MyProgram.UserProgramVideos)parameter;
            var day = (int)value;
            var isWeeklyGuide = task.IsWeeklyGuide;
            var createdOn = task.CreatedOn;
            var currentDate = DateTime.Now;
            var dayNumber = task.DayNumber;
            var datediff = (currentDate.Date - createdOn.Date).Days;
            var dayWeek = ((int)datediff) % 7 + ((int)createdOn.DayOfWeek);
            var dayOfWeek = dayWeek % 7;
            var weekNumber = (int)(datediff / 7) + 1;
            if (dayWeek > 6)
            {
                weekNumber++;
            }
            Bitmap resImageId = null;

            // Weekly guides return null before the status is looked at.
            if (isWeeklyGuide)
            {
                return resImageId;
            }
            // A missed status shows the missed image only once the task's program day has passed;
            // a missed day that has not passed falls through and returns null.
            if (day == (int)MVVM.Models.MyProgram.WorkoutCompletionStatusEnum.MissedDay && task.UserProgramDays.IsPassed)
            {
                resImageId = Session.Missed;
            }
            else if (day == (int)MVVM.Models.MyProgram.WorkoutCompletionStatusEnum.PartialCompletion)
            {
                resImageId = Session.PartiallyCompleted;
            }
            else if (day == (int)MVVM.Models.MyProgram.WorkoutCompletionStatusEnum.Completed)
            {
                resImageId = Session.Completed;
            }
            else if (day == (int)MVVM.Models.MyProgram.WorkoutCompletionStatusEnum.Pending || day == (int)MVVM.Models.MyProgram.WorkoutCompletionStatusEnum.NotStarted)
            {
                return resImageId;
            }



            return resImageId;
        }
    }
}
