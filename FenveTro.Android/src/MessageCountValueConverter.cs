/*
 * Turns a count into a flag that is true when the count is above zero, and inverts it unless the
 * parameter is 1.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class MessageCountValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;
            var alternateParam = System.Convert.ToInt32(parameter);

            // A null count returns false whatever the parameter, even when the parameter asks for
            // the inverted result.
            if (value == null)
                return result;

            var count = System.Convert.ToInt32(value);
            if (count > 0)
            {
                result = true;
            }
            // For example, a count of 3 gives true with parameter 1 and false with parameter 0.
            if (alternateParam == 1)
            {
                return result;
            }
            else
                return !result;

        }
    }
}
