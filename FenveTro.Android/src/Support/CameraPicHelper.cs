/*
 * Loads an image from a content URI as a reduced bitmap. A first pass reads only the image size; a
 * second pass decodes it with a power-of-two sample size that brings the longer side close to 500
 * pixels.
 */
using Android.Content;
using Android.Graphics;
using Android.Net;
using Java.IO;
using Java.Lang;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace FenveTro.Android.Support
{
    public static class CameraPicHelper
    {
        public static File Directory { get; set; }

        public static Bitmap GetThumbnail(Context context, Uri uri)
        {
            var input = context.ContentResolver.OpenInputStream(uri);

            var onlyBoundsOptions = new BitmapFactory.Options();
            onlyBoundsOptions.InJustDecodeBounds = true;
            onlyBoundsOptions.InPreferredConfig = Bitmap.Config.Argb8888;

            BitmapFactory.DecodeStream(input, null, onlyBoundsOptions);
            input.Close();

            // Bounds of -1 mean the stream could not be decoded as an image, so null is returned.
            if ((onlyBoundsOptions.OutWidth == -1) || (onlyBoundsOptions.OutHeight == -1))
            {
                return null;
            }
            else
            {


                int originalSize = (onlyBoundsOptions.OutHeight > onlyBoundsOptions.OutWidth) ? onlyBoundsOptions.OutHeight : onlyBoundsOptions.OutWidth;
                // Example: a 3000×2000 image gives originalSize 3000 and ratio 6, while images 500
                // pixels or smaller keep ratio 1.
                double ratio = (originalSize > 500) ? originalSize / 500 : 1.0;

                var bitmapOptions = new BitmapFactory.Options();
                bitmapOptions.InSampleSize = GetPowerOfTwoForSampleRatio(ratio);
                bitmapOptions.InPreferredConfig = Bitmap.Config.Argb8888;
                // The first stream was closed after the bounds pass, so a fresh one is opened for
                // the real decode.
                input = context.ContentResolver.OpenInputStream(uri);
                var bitmap = BitmapFactory.DecodeStream(input, null, bitmapOptions);
                input.Close();
                return bitmap;
            }
        }

        /// <summary>
        /// Rounds down to a power of two: ratio 6 gives HighestOneBit(6) = 4, so a 3000×2000 image
        /// decodes at 750×500. A zero result maps to 1.
        /// </summary>
        private static int GetPowerOfTwoForSampleRatio(double ratio)
        {
            int k = Integer.HighestOneBit((int)System.Math.Floor(ratio));
            if (k == 0) return 1;
            else return k;
        }
    }
}
