/*
 * Binding converter that inverts a boolean value, so an active flag of true gives false to the
 * bound property.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class ProgramVideoVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if value is null or not a bool.
            var isActive = (bool)value;

            return !isActive;
        }
    }
}
