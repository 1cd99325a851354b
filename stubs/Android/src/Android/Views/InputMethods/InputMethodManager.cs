// Stand-in for Mono.Android's Android.Views.InputMethods: the soft keyboard (there is none here) and the editor
// action and option values.
using System;
using Android.Runtime;

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;

        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }

    public class EditorInfo : Java.Lang.Object
    {
        public ImeFlags ImeOptions { get; set; }
    }

    public interface IInputConnection : IJavaObject
    {
    }

    public enum ImeAction
    {
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }

    [Flags]
    public enum ImeFlags
    {
        NoEnterAction = 1073741824,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    [Flags]
    public enum ShowFlags
    {
        Forced = 2,
        Implicit = 1,
    }
}
