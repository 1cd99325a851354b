/*
 * Downloads an image from a URL string and returns a task that yields a bitmap reduced toward 200
 * by 112 pixels. The download runs through Task.Run, then the bytes are decoded twice: once for
 * bounds only, which feeds CalculateInSampleSize, and once at the chosen power-of-two sample size.
 * A blank URL gives a null result, and any download or decode exception is caught and also gives
 * null.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using System.Net;
using System.Threading.Tasks;

namespace FenveTro.Android
{
    public class UrlImageValueConverter : MvxValueConverter<string, Task<Bitmap>>
    {
        protected override async Task<Bitmap> Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (String.IsNullOrWhiteSpace(value))
                return null;

            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            Bitmap imageBitmap = null;
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    String newValue = value;
                    // DownloadData blocks, so running it through Task.Run keeps the awaiting
                    // caller's thread free.
                    byte[] imageBytes = await Task.Run(() => webClient.DownloadData(newValue));
                    // An empty download skips decoding and leaves the result null.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length, options);
                        options.InSampleSize = this.CalculateInSampleSize(options, 200, 112);
                        options.InJustDecodeBounds = false;
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length, options);
                    }
                }
            }
            catch (Exception)
            {
            }
            return imageBitmap;
        }

        /// <summary>
        /// Uses the same halving rule as ReduceImageValueConverter but with separate width and
        /// height targets. For 1920 by 1080, the halves are 960 and 540, so the size steps 1, 2, 4,
        /// 8; at 8, 540/8 is 67.5, which is not above 112, so it returns 8 and decodes at 240 by
        /// 135.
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
