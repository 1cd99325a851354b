/*
 * Enables the control while the video's program day has not passed, ignoring the bound value. The
 * parameter and its UserProgramDays must be non-null.
 */
using System;
using System.Globalization;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.Android
{
    public class IsPlusEnabledValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selectedItem = (UserProgramVideos)parameter;
            var isVideoDayPassed = selectedItem.UserProgramDays.IsPassed;

            return !isVideoDayPassed;
        }
    }
}
