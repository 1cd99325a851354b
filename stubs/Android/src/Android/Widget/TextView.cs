// Stand-in for Android.Widget.TextView (Mono.Android): a view that shows text. Setting Text (as typing does) raises
// BeforeTextChanged, TextChanged and AfterTextChanged, as Android's text watchers do.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    [Register("android/widget/TextView", DoNotGenerateAcw = true)]
    public partial class TextView : View
    {
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Text
        {
            get => text;
            set => SetTextValue(value, null);
        }

        /// <summary>The text with its styles (spans); Text is its plain string.</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get => Formatted ?? new Java.Lang.String(text);
            set => SetTextValue(value?.ToString(), value);
        }

        internal Java.Lang.ICharSequence Formatted { get; private set; }

        public string Hint { get; set; }

        public GravityFlags Gravity { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public Typeface Typeface { get; private set; }

        public float TextSize { get; set; } = 28;

        public int CurrentTextColor { get; private set; } = Color.Black;

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        void SetTextValue(string value, Java.Lang.ICharSequence formatted)
        {
            value ??= string.Empty;
            var old = text;
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            text = value;
            Formatted = formatted;
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new SpannableString(value)));
        }

        /// <summary>The keyboard's action key: raises EditorAction; true if handled.</summary>
        public void OnEditorAction(ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(true, actionCode, null));

        public void SetTextColor(Color color) => CurrentTextColor = color;

        /// <summary>
        /// This stub ignores the color, whereas Android keeps it as the hint's text color.
        /// </summary>
        public void SetHintTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        /// <summary>
        /// This stub keeps tf as given and ignores style, whereas Android derives a typeface of
        /// that style (bold, italic) from tf.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;

        /// <summary>
        /// This stub neither draws nor keeps a shadow, unlike Android.
        /// </summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color color)
        {
        }

        /// <summary>
        /// This stub ignores the drawables, whereas Android shows them beside the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// This stub ignores the call, whereas Android moves the cursor and throws when index is
        /// outside the text.
        /// </summary>
        public void SetSelection(int index)
        {
        }

        public void SetCursorVisible(bool visible)
        {
        }

        /// <summary>
        /// This stub returns null, whereas an editable Android EditText returns an input connection
        /// for the keyboard.
        /// </summary>
        public virtual IInputConnection OnCreateInputConnection(EditorInfo outAttrs) => null;
    }

    /// <summary>A button; as with the theme's button style, it starts with a background drawable.</summary>
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Background = new Android.Graphics.Drawables.Drawable();
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Background = new Android.Graphics.Drawables.Drawable();
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
