/*
 * A WebView whose Text property loads an HTML string and raises HtmlContentChanged, so bound HTML
 * can be pushed into it.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Webkit;

namespace FenveTro.Android.Support
{
    public class BindableWebView : WebView
    {
        string _text;

        public event EventHandler HtmlContentChanged;

        public BindableWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Text
        {
            set
            {
                // Null or empty values are ignored, so the previous page and Text stay as they
                // were.
                if (string.IsNullOrEmpty(value)) return;

                _text = value;
                Focusable = false;
                Settings.UseWideViewPort = true;
                LoadDataWithBaseURL("", _text, "text/html", "utf-8", null);
                // The event is raised as soon as the load is requested, not when rendering
                // finishes.
                UpdatedHtmlContent();
            }
            get => _text;
        }

        void UpdatedHtmlContent()
        {
            HtmlContentChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
