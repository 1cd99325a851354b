// Stand-in for Mono.Android's Android.Widget.VideoView, MediaController and SearchView: a video player view (nothing
// plays: it records the URI and playing state) and a search box.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class VideoView : View
    {
        public VideoView(Context context) : base(context)
        {
        }

        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>The video set (the host prints it).</summary>
        public Android.Net.Uri VideoUri { get; private set; }

        public bool IsPlaying { get; private set; }

        public int CurrentPosition { get; private set; }

        public event EventHandler Completion;

        public void SetVideoURI(Android.Net.Uri uri) => VideoUri = uri;

        public void Start() => IsPlaying = VideoUri != null;

        /// <summary>
        /// This stub only records the position, and CurrentPosition does not advance while
        /// IsPlaying, unlike Android's VideoView.
        /// </summary>
        public void SeekTo(int msec) => CurrentPosition = msec;

        public void StopPlayback() => IsPlaying = false;

        /// <summary>The video reaches its end (raised by the host).</summary>
        public void Complete()
        {
            IsPlaying = false;
            Completion?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context)
        {
        }

        public interface IMediaPlayerControl : IJavaObject
        {
            int AudioSessionId { get; }

            int BufferPercentage { get; }

            bool CanPause();

            bool CanSeekBackward();

            bool CanSeekForward();

            int CurrentPosition { get; }

            int Duration { get; }

            bool IsPlaying { get; }

            void Pause();

            void SeekTo(int pos);

            void Start();
        }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        /// <summary>A user types a query.</summary>
        public void SetQuery(string query) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, query));

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
        }
    }
}
