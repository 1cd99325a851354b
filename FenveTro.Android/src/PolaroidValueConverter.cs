/*
 * Ignores the bound value and parameter and always returns the bitmap held in Session.Polaroid.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class PolaroidValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Session.Polaroid;
        }
    }
}
