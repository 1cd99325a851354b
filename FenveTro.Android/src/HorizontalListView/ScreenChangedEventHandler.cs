using System;
using Android.Runtime;
using Java.Lang;
using Java.Interop;
using Object = Java.Lang.Object;

namespace HorizontalListView
{
	/// <summary>
    /// The event handler delegate type.
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="e">The event data</param>
    [global::Android.Runtime.PreserveAttribute()]
    public delegate void ScreenChangedEventHandler (object sender, ScreenChangedEventArgs e);
}
