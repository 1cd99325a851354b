/*
 * Returns true only for a non-null message whose MobileVideoUrl contains non-whitespace text.
 * Null, empty or whitespace URLs give false.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class IsVideoMessageValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a MessageModel or null; any other type throws on the cast.
            MessageModel msgItem = (MessageModel)value;
            if (msgItem != null)
            {
                if(!string.IsNullOrWhiteSpace(msgItem.MobileVideoUrl))
                {
                    return true;
                }
                else return false;

            }
            else
            {
                return false;
            }
        }
    }
}
