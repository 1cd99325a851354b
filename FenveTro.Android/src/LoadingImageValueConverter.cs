/*
 * Returns Session's loading image for true or null, and the alternate sub image for false.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class LoadingImageValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var caseSwitch = (bool)value;
                if (caseSwitch) return Session.LoadingImage;
                else return Session.LoadingImageSub;
            }
            return Session.LoadingImage;
        }
    }
}
