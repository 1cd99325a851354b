/*
 * Maps a bool flag to one of two Session bitmaps: SeeAll when true and CollapsedSeeAll when false.
 * A null value returns null, and a non-bool value throws on the cast.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using Android.Content;
using Android.Provider;
using Android.Content.Res;

namespace FenveTro.Android
{
    public class SeeAllValueConverter: MvxValueConverter
    {

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            var seeAll = ((bool)value);

            if (seeAll)
            {
                return Session.SeeAll;
            }

            return Session.CollapsedSeeAll;

        }

    }
}
