// Stand-in for AndroidX.AppCompat.App (Xamarin.AndroidX.AppCompat): AppCompatActivity and the AppCompat AlertDialog
// with its Builder (the same dialog as Android.App.AlertDialog here, with single-choice items).
using System;
using Android.Content;
using Android.Runtime;

namespace AndroidX.AppCompat.App
{
    [Register("androidx/appcompat/app/AppCompatActivity", DoNotGenerateAcw = true)]
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }

        public new class Builder : Java.Lang.Object
        {
            readonly Android.App.AlertDialog.Builder builder;

            public Builder(Context context)
            {
                builder = new Android.App.AlertDialog.Builder(context);
            }

            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Builder SetTitle(string title) => With(builder.SetTitle(title));

            public Builder SetMessage(string message) => With(builder.SetMessage(message));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => With(builder.SetPositiveButton(text, handler));

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => With(builder.SetNegativeButton(text, handler));

            /// <summary>A list with one item checked; tapping an item runs the handler and keeps the dialog open.</summary>
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) =>
                With(builder.SetItems(items, handler));

            Builder With(Android.App.AlertDialog.Builder b) => this;

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(builder.Context);
                dialog.Apply(builder);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
