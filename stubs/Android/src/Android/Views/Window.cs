// Stand-in for Mono.Android's Android.Views.Window, WindowManagerLayoutParams, IWindowManager, Display and the window
// flag enums: the window of an activity or dialog. Its decor view (the screen's size) holds the content (id
// android.R.id.content).
using System;
using Android.Runtime;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        readonly Android.Content.Context context;

        internal Window(Android.Content.Context context)
        {
            this.context = context;
            // Here the decor view itself carries the content id and holds the layout directly; on
            // Android the content frame with that id sits inside the decor view.
            DecorView = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            var metrics = AndroidDevice.Resources.DisplayMetrics;
            DecorView.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        /// <summary>The top view of the window; its child is the content view.</summary>
        public View DecorView { get; }

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

        /// <summary>
        /// Ignored here, like the two background setters below, which Android applies to the
        /// window.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode)
        {
        }

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
        }

        public void SetBackgroundDrawableResource(int resId)
        {
        }

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public View FindViewById(int id) => DecorView.FindViewById(id);

        /// <summary>Inflates the layout (with the window's context) as the only content.</summary>
        public void SetContentView(int layoutResID)
        {
            var decor = (ViewGroup)DecorView;
            decor.RemoveAllViews();
            LayoutInflater.From(context).Inflate(layoutResID, decor, true);
        }

        /// <summary>Makes the view the only content.</summary>
        public void SetContentView(View view)
        {
            var decor = (ViewGroup)DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public GravityFlags Gravity { get; set; }

        public float DimAmount { get; set; }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The phone's display (1080x1920).</summary>
    public sealed class Display : Java.Lang.Object
    {
        public int Width => AndroidDevice.Resources.DisplayMetrics.WidthPixels;

        public int Height => AndroidDevice.Resources.DisplayMetrics.HeightPixels;

        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var metrics = AndroidDevice.Resources.DisplayMetrics;
            outMetrics.Density = metrics.Density;
            outMetrics.DensityDpi = metrics.DensityDpi;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
        }

        public void GetSize(Android.Graphics.Point outSize)
        {
            outSize.X = Width;
            outSize.Y = Height;
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 2,
        KeepScreenOn = 128,
        Fullscreen = 1024,
        Secure = 8192,
    }

    [Flags]
    public enum SoftInput
    {
        StateVisible = 4,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613,
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 131072,
        AfterDescendants = 262144,
        BlockDescendants = 393216,
    }
}
