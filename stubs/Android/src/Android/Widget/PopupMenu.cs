// Stand-in for Mono.Android's Android.Widget.PopupMenu: a menu shown next to a view. A shown menu is recorded on the
// device like a dialog; the host taps one of its items by title.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class PopupMenu : Java.Lang.Object
    {
        /// <summary>Android's private popup helper, which apps reach by reflection to show item icons.</summary>
        readonly MenuPopupHelper mPopup = new MenuPopupHelper();

        public PopupMenu(Context context, View anchor)
        {
            Context = context;
        }

        /// <summary>The context it was made with (the activity it shows over).</summary>
        internal Context Context { get; }

        public IMenu Menu { get; } = new Android.Views.Menu();

        public MenuInflater MenuInflater { get; } = new MenuInflater();

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);

        public void Show() => AndroidDevice.ShowDialog(this);

        public void Dismiss() => AndroidDevice.DismissDialog(this);

        /// <summary>Taps item N: MenuItemClick is raised and the menu closes.</summary>
        public void ClickItem(int index)
        {
            Dismiss();
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, Menu.GetItem(index)));
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }

    /// <summary>Stand-in for Android's internal MenuPopupHelper: whether the popup shows item icons.</summary>
    sealed class MenuPopupHelper : Java.Lang.Object
    {
        internal bool ForceShowIcon { get; private set; }

        void setForceShowIcon(bool forceShow) => ForceShowIcon = forceShow;
    }
}
