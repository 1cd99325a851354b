// Stand-in for Mono.Android's Android.Views.View: a view in the tree of a screen, with its id, state, layout values,
// tags and events. Nothing is drawn: sizes come from the layout parameters (dp at density 2.0).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    [Register("android/view/View", DoNotGenerateAcw = true)]
    public partial class View : Java.Lang.Object
    {
        Dictionary<int, Java.Lang.Object> keyedTags;
        ViewGroup.LayoutParams layoutParameters;
        ViewTreeObserver viewTreeObserver;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; private set; }

        public Android.Content.Res.Resources Resources => AndroidDevice.Resources;

        public virtual int Id { get; set; } = -1;

        public virtual Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView => Parent is View parent ? parent.RootView : this;

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public virtual bool Selected { get; set; }

        public bool Focusable { get; set; } = true;

        public bool IsFocused { get; private set; }

        public bool HasFocus => IsFocused;

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set
            {
                layoutParameters = value;
                RequestLayout();
            }
        }

        public Drawable Background { get; set; }

        public Android.Content.Res.ColorStateList BackgroundTintList { get; set; }

        public Animations.Animation Animation { get; set; }

        public float Alpha { get; set; } = 1;

        public float TranslationY { get; set; }

        public float TranslationZ { get; set; }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth => Width;

        public int MeasuredHeight => Height;

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public WindowInsets RootWindowInsets => new WindowInsets();

        /// <summary>
        /// Always null here, where Android gives a token once the view is attached to a window.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;

        public ViewTreeObserver ViewTreeObserver => RootView == this ? viewTreeObserver ??= new ViewTreeObserver() : RootView.ViewTreeObserver;

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<KeyEventArgs> KeyPress;

        public void SetOnClickListener(IOnClickListener l) => clickListener = l;

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        public bool HasOnClickListeners() => Click != null || clickListener != null;

        /// <summary>Raises Click (and the click listener); true if anything handled it.</summary>
        public virtual bool PerformClick()
        {
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || Click != null;
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        /// <summary>Raises Touch (and the touch listener) with a motion event.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e))
                return true;
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            return Touch != null ? args.Handled : OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>A key press: raises KeyPress with the key event; true if handled.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            var args = new KeyEventArgs(true, e.KeyCode, e);
            KeyPress?.Invoke(this, args);
            return KeyPress != null && args.Handled;
        }

        public bool RequestFocus()
        {
            if (!Focusable || Visibility != ViewStates.Visible)
                return false;
            if (RootView.FindFocus() is View other && other != this)
                other.ClearFocus();
            if (!IsFocused)
            {
                IsFocused = true;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }
            return true;
        }

        public void ClearFocus()
        {
            if (!IsFocused)
                return;
            IsFocused = false;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        public virtual View FindFocus() => IsFocused ? this : null;

        public View FindViewById(int id) => FindViewTraversal(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public View FindViewWithTag(Java.Lang.Object tag) => FindViewTraversal(v => Equals(v.Tag, tag));

        /// <summary>This view or the first descendant (depth-first) that matches.</summary>
        internal virtual View FindViewTraversal(Predicate<View> match) => match(this) ? this : null;

        public Java.Lang.Object GetTag(int key) => keyedTags != null && keyedTags.TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// Any key is accepted here; Android throws for keys that are not application resource ids.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => (keyedTags ??= new Dictionary<int, Java.Lang.Object>())[key] = tag;

        /// <summary>Runs the action on the UI thread: inline when called there, else queued to it.</summary>
        public bool Post(Action action)
        {
            Android.OS.Looper.MainLooper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Android.OS.Looper.MainLooper.PostDelayed(action, delayMillis);
            return true;
        }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid);

        /// <summary>
        /// Padding is dropped here; Android stores it and uses it when sizing content.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetScrollContainer(bool isScrollContainer)
        {
        }

        /// <summary>Places the view; sizes are otherwise those of its layout parameters.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }

        /// <summary>
        /// Does nothing here, so MeasuredWidth and MeasuredHeight just repeat the laid-out size; on
        /// Android they come from measuring.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        /// <summary>Sizes the view from its layout parameters: dp sizes as given, match_parent the parent's (or the screen's), wrap_content 0.</summary>
        public virtual void RequestLayout()
        {
            // Sizes at once rather than scheduling a layout pass as Android does: with a parent
            // 1080 pixels wide, MatchParent gives Right = Left + 1080, WrapContent gives 0, and a
            // value of 300 is used unchanged; the view's children are not resized with it.
            if (layoutParameters == null)
                return;
            var metrics = Resources.DisplayMetrics;
            var parent = Parent as View;
            Layout(Left, Top, Left + Size(layoutParameters.Width, parent?.Width ?? metrics.WidthPixels), Top + Size(layoutParameters.Height, parent?.Height ?? metrics.HeightPixels));
        }

        static int Size(int spec, int parentSize) => spec >= 0 ? spec : spec == ViewGroup.LayoutParams.MatchParent ? parentSize : 0;

        public void Invalidate()
        {
        }

        /// <summary>
        /// Does nothing here; on Android it moves the view to the end of its parent's children.
        /// </summary>
        public void BringToFront()
        {
        }

        /// <summary>
        /// Notifies the tree's scroll listeners at once on every call, even for an unchanged
        /// position, which Android skips.
        /// </summary>
        public void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
            ViewTreeObserver.DispatchOnScrollChanged();
        }

        public void Draw(Canvas canvas) => OnDraw(canvas);

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        /// <summary>
        /// A new animator is made on each call here; Android keeps one per view.
        /// </summary>
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        /// <summary>Starts the animation, which ends at once (Android.Views.Animations.Animation).</summary>
        public void StartAnimation(Animations.Animation animation)
        {
            Animation = animation;
            animation.Run();
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }

            public Keycode KeyCode { get; }

            public KeyEvent Event { get; }
        }
    }

    /// <summary>The parent of a view (a ViewGroup).</summary>
    public interface IViewParent : IJavaObject
    {
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        HideNavigation = 2,
        Fullscreen = 4,
        ImmersiveSticky = 4096,
    }

    /// <summary>Window insets; no display cutout here.</summary>
    public sealed class WindowInsets : Java.Lang.Object
    {
        public DisplayCutout DisplayCutout => null;
    }

    public sealed class DisplayCutout : Java.Lang.Object
    {
    }
}
