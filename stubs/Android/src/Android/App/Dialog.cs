// Stand-in for Mono.Android's Android.App.Dialog, AlertDialog (with its Builder) and DatePickerDialog: windows shown
// over an activity. A shown dialog is recorded on the device (AndroidDevice.Dialogs) until it is dismissed or its
// activity is destroyed; while its activity is in front the host prints it and can tap its buttons, list items or views.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        IDialogInterfaceOnCancelListener cancelListener;
        Window window;

        public Dialog(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The theme id is ignored in this stub, unlike Android, which styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        public Context Context { get; }

        public Window Window => window ??= new Window(Context);

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        /// <summary>The title (set by SetTitle), shown by the host.</summary>
        public string Title { get; protected set; }

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public virtual void SetTitle(string title) => Title = title;

        public void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

        public void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

        public void SetContentView(View view) => Window.SetContentView(view);

        public void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            SetContentView(view);
        }

        /// <summary>The framework's id of a dialog's title view (android:id/alertTitle).</summary>
        internal const int AlertTitleId = 0x010201a7;

        Android.Widget.TextView titleView;

        /// <summary>A view of the content, or the title's view (kept beside the content the host prints).</summary>
        public View FindViewById(int id) => id == AlertTitleId ? titleView ??= new Android.Widget.TextView(Context) { Text = Title } : Window.DecorView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public bool RequestWindowFeature(int featureId) => true;

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// Touches outside never cancel the dialog here, while Android cancels it on such a touch
        /// when this is set.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            // OnCreate runs on every show here, also after a dismiss, while Android calls onCreate
            // only before the first show.
            OnCreate();
            AndroidDevice.ShowDialog(this);
        }

        /// <summary>Builds the content before the first show (AlertDialog lays out its parts).</summary>
        protected virtual void OnCreate()
        {
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            AndroidDevice.DismissDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Cancels the dialog (the back key): listeners are told, then it is dismissed.</summary>
        public void Cancel()
        {
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new();

        protected AlertDialog(Context context) : base(context)
        {
        }

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        public string Message { get; set; }

        /// <summary>The list items (SetItems / SetSingleChoiceItems) and their click handler.</summary>
        public string[] Items { get; internal set; }

        internal EventHandler<DialogClickEventArgs> ItemsHandler { get; set; }

        /// <summary>Single-choice items: tapping one keeps the dialog open.</summary>
        internal bool SingleChoice { get; set; }

        internal View View { get; set; }

        /// <summary>The button texts by DialogInterface.ButtonPositive/Negative/Neutral.</summary>
        public IReadOnlyDictionary<int, string> Buttons
        {
            get
            {
                var texts = new Dictionary<int, string>();
                foreach (var pair in buttons)
                    texts[pair.Key] = pair.Value.Text;
                return texts;
            }
        }

        public void SetMessage(string message) => Message = message;

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);

        protected override void OnCreate()
        {
            if (View != null && View.Parent == null)
                SetContentView(View);
        }

        /// <summary>Taps a button: its handler runs, then the dialog is dismissed.</summary>
        public void ClickButton(int which)
        {
            var handler = buttons[which].Handler;
            handler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        /// <summary>Taps list item N: the items handler runs, then a plain list dialog is dismissed.</summary>
        public void ClickItem(int index)
        {
            ItemsHandler?.Invoke(this, new DialogClickEventArgs(index));
            if (!SingleChoice)
                Dismiss();
        }

        internal void Apply(Builder b)
        {
            Title = b.title;
            Message = b.message;
            Items = b.items;
            ItemsHandler = b.itemsHandler;
            SingleChoice = b.singleChoice;
            View = b.view;
            SetCancelable(b.cancelable);
            foreach (var pair in b.buttons)
                buttons[pair.Key] = pair.Value;
        }

        public class Builder : Java.Lang.Object
        {
            internal readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons = new();
            internal string title, message;
            internal string[] items;
            internal EventHandler<DialogClickEventArgs> itemsHandler;
            internal View view;
            internal bool cancelable = true, singleChoice;

            public Builder(Context context)
            {
                Context = context;
            }

            /// <summary>
            /// The theme id is ignored here, as in the dialog's constructor, while Android builds
            /// the dialog with that theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Context Context { get; }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetMessage(int messageId) => SetMessage(Context.GetString(messageId));

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                itemsHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonPositive, text, handler);

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Context.GetString(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNegative, text, handler);

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Context.GetString(textId), handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNeutral, text, handler);

            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons[which] = (text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(Context);
                dialog.Apply(this);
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

    /// <summary>A date picker dialog; the host can set the date through its positive button.</summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // The button texts are fixed English words here, while Android takes them from the
            // system's localized strings, and the dialog has no date picker view, so Date changes
            // only when it is set directly.
            SetButton(DialogInterface.ButtonPositive, "OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(Date)));
            SetButton(DialogInterface.ButtonNegative, "Cancel", null);
        }

        public DateTime Date { get; set; }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; }
        }
    }
}
