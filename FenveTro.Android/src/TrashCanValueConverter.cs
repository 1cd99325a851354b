/*
 * Decides whether a program task shows a delete icon and returns its drawable id, or 0 for none.
 * The bound value says whether the task lies after today, and the parameter is the task itself.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using Android.Content;
using Android.Provider;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.Android
{
    public class TrashCanValueConverter: MvxValueConverter
    {
        /// <summary>
        /// When nonzero, this id replaces the default trash can drawable; TrashCanNewValueConverter
        /// sets it.
        /// </summary>
        public int diffAlternative = 0;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both casts throw on a null or mistyped value or parameter, and nothing in this
            // method catches.
            var isAfterToday = (bool)value;
            var task = (UserProgramVideos)parameter;
            var createdOn = task.CreatedOn;
            var currentDate = DateTime.Now;
            var datediff = (currentDate.Date - createdOn.Date).Days;
            var dayWeek = ((int)datediff) % 7 + ((int)createdOn.DayOfWeek);
            var dayOfWeek = dayWeek % 7;
            var weekNumber = (int)(datediff / 7) + 1;
            if (dayWeek > 6)
            {
                weekNumber++;
            }
            int resImageId = 0;
            var isPassedDay = task.UserProgramDays.IsPassed;
            // A task with a workout id shows the icon when its day has not passed, it lies after
            // today, and its status is anything other than NotStarted.
            if (task.WorkoutId.HasValue)
            {
                if (!isPassedDay && isAfterToday && task.CompletionStatus != WorkoutCompletionStatusEnum.NotStarted)
                {
                    resImageId = diffAlternative == 0 ? Resource.Drawable.trashCanImage : diffAlternative;
                }
            }
            else
            {
                // A task without a workout must also be neither partially nor fully completed
                // before the icon is shown.
                if (!isPassedDay && isAfterToday && task.CompletionStatus != WorkoutCompletionStatusEnum.NotStarted &&
                    (task.CompletionStatus != WorkoutCompletionStatusEnum.PartialCompletion && task.CompletionStatus != WorkoutCompletionStatusEnum.Completed))
                {
                    resImageId = diffAlternative == 0 ? Resource.Drawable.trashCanImage : diffAlternative;
                }
            }
            return resImageId;
        }

    }

}
