using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Linq;

namespace FenveTro.Android.ValueConverters;

/// <summary>
/// A value converter that reports whether the given value is zero
/// </summary>
public class CanSeePlanValueConverter : MvxValueConverter
{
    /// <summary>
    /// Method to convert the value
    /// </summary>
    /// <param name="value">The values passed in from the view</param>
    /// <param name="targetType">The target type to be converted to</param>
    /// <param name="parameter">Not used</param>
    /// <param name="culture">The culture to convert it to</param>
    /// <returns>Whether the value is zero</returns>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return (int)value == 0;
    }
}
