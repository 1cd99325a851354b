using System;

namespace HorizontalListView
{
    /// <summary>
    /// The event data that ScreenChangedEventHandler carries.
    /// </summary>
    public class ScreenChangedEventArgs : EventArgs
    {
    }
}
