/*
 * EditText that, after the base class has set up the keyboard connection, clears the NoEnterAction
 * flag from the editor options.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;

namespace FenveTro.Android.Support;

public class ActionEditText : EditText
{
    public ActionEditText(Context context) : base(context)
    {
    }
    public ActionEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public ActionEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
    protected ActionEditText(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
    {
        IInputConnection result = base.OnCreateInputConnection(outAttrs);
        // With NoEnterAction cleared, the keyboard can show the configured editor action on its
        // enter key, even in a multi-line field.
        outAttrs.ImeOptions &= ~ImeFlags.NoEnterAction;
        return result;
    }
}
