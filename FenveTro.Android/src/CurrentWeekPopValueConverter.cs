/*
 * Returns 2 when the popup's selected week is the user's current program week, and 0 otherwise.
 * The program start is the CreatedOn of the first video in the selected week, so that list needs
 * at least one item.
 */
using FenveTro.MVVM;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Linq;

namespace FenveTro.Android
{
    public class CurrentWeekPopValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var vm = (WorkoutsWeekPopupViewModel)parameter;
            var results = vm.SelectedWeek.UserProgramVideosList;
            var createdOn = results.FirstOrDefault().CreatedOn;
            var dayCount = (DateTime.Now.Date - createdOn.Date).Days;
            // Weeks follow DayOfWeek order starting Sunday. Example: created on a Wednesday (3),
            // 12 days ago, gives 12 % 7 + 3 = 8; week 12 / 7 + 1 = 2 is then bumped to 3.
            var dayOfWeek = dayCount % 7 + (int)createdOn.DayOfWeek;
            var weekNumber = dayCount / 7 + 1;
            if ((dayOfWeek) > 6) weekNumber++;
            var caseSwitch = 0;
            if (vm.SelectedWeek.WeekNumber == weekNumber)
            {
                caseSwitch = 2;
            }
            return caseSwitch;
        }
    }
}
