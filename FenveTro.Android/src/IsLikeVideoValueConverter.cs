/*
 * Returns one of two fixed integers depending on whether the boolean value is true.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class IsLikeVideoValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? 2131231617 : 2131232130;
        }
    }
}
