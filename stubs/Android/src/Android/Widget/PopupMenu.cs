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
        public PopupMenu(Context context, View anchor)
        {
        }

        public IMenu Menu { get; } = new Android.Views.Menu();

        public MenuInflater MenuInflater { get; } = new MenuInflater();

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);

        public void Show() => AndroidDevice.ShowPopupMenu(this);

        public void Dismiss() => AndroidDevice.DismissPopupMenu(this);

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
}
