/*
 * Chooses the image for a progress picture: the Session loading image while the bool value is
 * false, and a bitmap decoded from the byte array parameter once it is true. A null value returns
 * null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Android.Graphics;

namespace FenveTro.Android
{
    public class ProgressPictureValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            var foundPicture = (bool)value;
            if (!foundPicture)
            {
                return Session.LoadingImage;
            }
            else
            {
                // Whenever the flag is true, the parameter must hold the encoded image bytes, or
                // the cast or the decode fails.
                var convertedBitmap = (byte[])parameter;
                var imageBitmap = BitmapFactory.DecodeByteArray(convertedBitmap, 0, convertedBitmap.Length);
                return imageBitmap;
            }
        }
    }
}
