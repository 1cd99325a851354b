/*
 * Reuses TrashCanValueConverter with the ballLowProgramEditImage drawable in place of the default
 * trash can, so both share the same show rules and return 0 when no icon applies.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using Android.Content;
using Android.Provider;

namespace FenveTro.Android
{
    public class TrashCanNewValueConverter: MvxValueConverter
    {

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converter = new TrashCanValueConverter
            {
                diffAlternative = Resource.Drawable.ballLowProgramEditImage,
            };

            return converter.Convert(value, targetType, parameter, culture);
        }
    }
}
