/*
 * Turns a weekday number into a one-letter label, with 0 as Sunday as in System.DayOfWeek.
 */
using System;
using System.Globalization;
using FenveTro.MVVM;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class DayOfWeekValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var caseSwitch = (int)value;
            string result = "";
            // Both 0 and 6 give "S", and both 2 and 4 give "T". Any value outside 0–6 returns the
            // empty string. A value that is not a boxed int throws on the cast.
            switch (caseSwitch)
            {
                case 0:
                case 6:
                    result = "S";
                    break;
                case 1:
                    result = "M";
                    break;
                case 2:
                case 4:
                    result = "T";
                    break;
                case 3:
                    result = "W";
                    break;
                case 5:
                    result = "F";
                    break;
            }
            return result;
        }
    }
}
