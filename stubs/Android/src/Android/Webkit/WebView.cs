// Stand-in for Mono.Android's Android.Webkit (WebView, WebViewClient, WebChromeClient, WebSettings): a web page view.
// Nothing is loaded: the view records the URL or HTML it was given (the host prints it) and tells its client the
// page finished.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        WebViewClient client;

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>The last URL or HTML loaded (stand-in only).</summary>
        public string Loaded { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void SetWebChromeClient(WebChromeClient client)
        {
        }

        public void LoadUrl(string url)
        {
            // javascript: URLs are dropped here instead of being run in the page.
            if (url.StartsWith("javascript:"))
                return;
            Loaded = url;
            Finished(url);
        }

        public void LoadData(string data, string mimeType, string encoding) => LoadDataWithBaseURL(null, data, mimeType, encoding, null);

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Loaded = data;
            Finished("about:blank");
        }

        void Finished(string url) => Android.OS.Looper.MainLooper.Enqueue(() => client?.OnPageFinished(this, url));

        /// <summary>
        /// No history is kept, so back and forward give false, and GoBack, GoForward, Reload and
        /// StopLoading do nothing.
        /// </summary>
        public bool CanGoBack() => false;

        public bool CanGoForward() => false;

        public void GoBack()
        {
        }

        public void GoForward()
        {
        }

        public void Reload()
        {
        }

        public void StopLoading()
        {
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback)
        {
        }

        public virtual void OnHideCustomView()
        {
        }

        public interface ICustomViewCallback : IJavaObject
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool BuiltInZoomControls { get; set; }

        public bool DisplayZoomControls { get; set; }

        public bool DomStorageEnabled { get; set; }

        public bool JavaScriptEnabled { get; set; }

        public bool MediaPlaybackRequiresUserGesture { get; set; }

        public bool UseWideViewPort { get; set; }

        public MixedContentHandling MixedContentMode { get; set; }
    }

    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
    }
}
