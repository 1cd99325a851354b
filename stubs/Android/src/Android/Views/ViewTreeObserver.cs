// Stand-in for Mono.Android's Android.Views.ViewTreeObserver: layout and scroll notifications of a view tree. The
// activity dispatches one global layout after it resumes (its layout pass); scrolls are not raised here.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Views
{
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new List<IOnGlobalLayoutListener>();
        readonly List<IOnScrollChangedListener> scrollChangedListeners = new List<IOnScrollChangedListener>();

        public event EventHandler ScrollChanged;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Add(listener);

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Remove(listener);

        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => scrollChangedListeners.Add(listener);

        /// <summary>Tells the global layout listeners that the tree has been laid out.</summary>
        public void DispatchOnGlobalLayout()
        {
            foreach (var listener in globalLayoutListeners.ToArray())
                listener.OnGlobalLayout();
        }

        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        public interface IOnScrollChangedListener : IJavaObject
        {
            void OnScrollChanged();
        }
    }

    /// <summary>View.Animate(): property animations, which end at once here.</summary>
    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        public ViewPropertyAnimator Alpha(float value)
        {
            view.Alpha = value;
            return this;
        }

        public ViewPropertyAnimator SetDuration(long duration) => this;

        public void Start()
        {
        }
    }

    /// <summary>A context with its own theme (used for popup menus).</summary>
    public class ContextThemeWrapper : Android.Content.ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Android.Content.Context context, int themeResId) : base(context)
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class TextureView : View
    {
        public TextureView(Android.Content.Context context) : base(context)
        {
        }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        public interface ISurfaceTextureListener : IJavaObject
        {
            void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height);

            bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface);

            void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height);

            void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface);
        }
    }

    public class Surface : Java.Lang.Object
    {
        public Surface(Android.Graphics.SurfaceTexture surfaceTexture)
        {
        }
    }
}
