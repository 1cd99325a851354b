/*
 * An ImageView that paints its bitmap as a circle whose diameter is the view's width. OnDraw
 * copies the drawable's bitmap and passes it to GetCroppedBitmap, which scales it and masks it to
 * a circle before it is drawn at the top-left.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;


namespace FenveTro.Android.Support
{
    public class RoundedImageView : ImageView
    {
        public RoundedImageView(Context context) : base(context)
        {
        }

        protected RoundedImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public RoundedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RoundedImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        /// <summary>
        /// Replaces the base drawing entirely; with no drawable or a zero-sized view nothing is
        /// painted. A drawable that is not a BitmapDrawable fails the cast, and the exception is
        /// only logged.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                Drawable drawable = Drawable;
                if (drawable == null)
                {
                    return;
                }
                if (Width == 0 || Height == 0)
                {
                    return;
                }
                Bitmap b = ((BitmapDrawable)drawable).Bitmap;

                if (b != null)
                {
                    // The bitmap is copied into a mutable ARGB_8888 bitmap before cropping; the
                    // view's height plays no part in the size.
                    Bitmap bitmap = b.Copy(Bitmap.Config.Argb8888, true);
                    Bitmap roundBitmap = GetCroppedBitmap(bitmap, Width);
                    canvas.DrawBitmap(roundBitmap, 0, 0, null);
                }


            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        public static Bitmap GetCroppedBitmap(Bitmap bmp, int radius)
        {
            try
            {
                Bitmap scaledBitmap;
                // Scales so the shorter side equals radius: a 400 x 300 bitmap with radius 150
                // gives factor 2 and a 200 x 150 result. Only the top-left radius-by-radius square
                // of that result is drawn.
                if (bmp.Width != radius || bmp.Height != radius)
                {
                    float smallest = System.Math.Min(bmp.Width, bmp.Height);
                    float factor = smallest / radius;
                    scaledBitmap = Bitmap.CreateScaledBitmap(bmp, (int)(bmp.Width / factor), (int)(bmp.Height / factor), false);
                }
                else
                {
                    scaledBitmap = bmp;
                }
                var output = Bitmap.CreateBitmap(radius, radius,
                 Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(output);
                Paint paint = new Paint();
                Rect rect = new Rect(0, 0, radius, radius);
                paint.AntiAlias = true;
                paint.FilterBitmap = true;
                paint.Dither = true;
                canvas.DrawARGB(0, 0, 0, 0);
                paint.Color = Color.ParseColor("#BAB399");
                // radius acts as the side of the output square. With 150, the circle is centred at
                // 75.7 with radius 75.1, because radius / 2 is integer division.
                canvas.DrawCircle(radius / 2 + 0.7f, radius / 2 + 0.7f,
                radius / 2 + 0.1f, paint);
                // SrcIn keeps bitmap pixels only where the circle was painted, so the fill color
                // never shows and the corners stay transparent.
                paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
                canvas.DrawBitmap(scaledBitmap, rect, rect, paint);
                return output;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return null;
            }
        }
    }
}
