/*
 * Decodes image bytes into a bitmap shrunk toward about 100 by 100 pixels. A first decode reads
 * only the dimensions, CalculateInSampleSize turns them into a power-of-two sample size, and a
 * second decode produces the reduced bitmap.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace FenveTro.Android
{
    public class ReduceImageValueConverter : MvxValueConverter<byte[], Bitmap>
    {
        protected override Bitmap Convert(byte[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            BitmapFactory.Options options = new BitmapFactory.Options();
            // With this flag set, the decode fills OutWidth and OutHeight without allocating
            // pixels; it must be cleared again before the real decode.
            options.InJustDecodeBounds = true;

            BitmapFactory.DecodeByteArray(value, 0, value.Length, options);
            options.InSampleSize = this.CalculateInSampleSize(options, 100, 100);

            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeByteArray(value, 0, value.Length, options);
        }

        /// <summary>
        /// Doubles the sample size while both half dimensions divided by it stay above the request.
        /// For 800 by 600, the halves are 400 and 300, so the size steps 1 to 2 to 4; at 4, 300/4
        /// is 75, which is not above 100, so it returns 4 and decodes at 200 by 150. Images already
        /// within 100 by 100 keep 1.
        /// </summary>
        private int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight
                       && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return (int)inSampleSize;
        }
    }
}
