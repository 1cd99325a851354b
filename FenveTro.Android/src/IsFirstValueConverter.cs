/*
 * Returns true when the integer value is 0 or negative. A value that is not an int throws on the
 * cast.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class IsFirstValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var intVal = (int)value;

            var result = intVal <= 0;

            return result;
        }
    }
}
