// Stand-in for Mono.Android's Android.Graphics drawing types (Canvas, Paint, Matrix, PorterDuff, Rect, Point, PointF,
// Typeface, SurfaceTexture): nothing is drawn here, so their bodies keep values or do nothing.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawARGB(int a, int r, int g, int b)
        {
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        public bool Dither { get; set; }

        public bool FilterBitmap { get; set; }

        public Color Color { get; set; }

        public Xfermode SetXfermode(Xfermode xfermode) => xfermode;
    }

    [System.Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
        StrikeThruText = 16,
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcIn { get; } = new Mode();

            public static Mode SrcAtop { get; } = new Mode();
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public void Set(Matrix src)
        {
        }

        public void SetRotate(float degrees)
        {
        }

        public bool PostScale(float sx, float sy, float px, float py) => true;

        public bool PostTranslate(float dx, float dy) => true;

        public bool PostRotate(float degrees) => true;
    }

    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }

    public class Point : Java.Lang.Object
    {
        public int X { get; set; }

        public int Y { get; set; }
    }

    public class PointF : Java.Lang.Object
    {
        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface Default { get; } = new Typeface();

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface();
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public class SurfaceTexture : Java.Lang.Object
    {
    }
}
