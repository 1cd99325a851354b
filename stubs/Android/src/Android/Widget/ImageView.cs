// Stand-in for Mono.Android's Android.Widget.ImageView and ImageButton: views that show an image. The image set is
// recorded (resource id, bitmap or drawable) so the host can print it.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The image shown (null when none).</summary>
        public Drawable Drawable { get; private set; }

        public Matrix ImageMatrix { get; set; } = new Matrix();

        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Resources.GetDrawable(resId);

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(Resources, bm);

        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetScaleType(ScaleType scaleType)
        {
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static ScaleType Matrix { get; } = new ScaleType();

            public static ScaleType CenterCrop { get; } = new ScaleType();

            public static ScaleType FitXy { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
