// Stand-in for Mono.Android's Android.Graphics.Drawables (Drawable, BitmapDrawable, ColorDrawable, GradientDrawable,
// AnimationDrawable): what a view shows as image or background. A drawable remembers its resource id or bitmap so
// the host can name what an ImageView shows.
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>The resource this drawable was loaded from (0 if none).</summary>
        public int ResourceId { get; set; }

        /// <summary>The opacity, 0 to 255.</summary>
        public int Alpha { get; set; } = 255;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(int argb)
        {
        }
    }

    public class AnimationDrawable : Drawable
    {
        public bool IsRunning { get; private set; }

        public void Start() => IsRunning = true;

        public void Stop() => IsRunning = false;
    }
}
