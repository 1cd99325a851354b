// Stand-in for Mono.Android's Android.Views.IMenu, IMenuItem and MenuInflater: menus read from the app's
// Resources/menu/<name>.xml (item ids and titles).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Views
{
    public interface IMenu : IJavaObject
    {
        int Size();

        IMenuItem GetItem(int index);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        Java.Lang.ICharSequence TitleFormatted { get; }
    }

    public class MenuInflater : Java.Lang.Object
    {
        /// <summary>Adds the menu resource's items to the menu.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var name = AndroidDevice.ResourceName(menuRes, "menu");
            // Takes only each item's id and title and flattens submenu items into this one list;
            // Android also builds submenus and applies icons and visibility.
            foreach (var item in XDocument.Load(AndroidDevice.ResourceFile("menu", name)).Descendants("item"))
            {
                var id = (string)item.Attribute(AndroidDevice.AndroidNs + "id") ?? "";
                var title = (string)item.Attribute(AndroidDevice.AndroidNs + "title") ?? "";
                ((Menu)menu).Items.Add(new MenuItem(AndroidDevice.ReferenceId(id), AndroidDevice.ReferenceText(title)));
            }
        }
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();

        public int Size() => Items.Count;

        public IMenuItem GetItem(int index) => Items[index];
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }

        public string Title { get; }

        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);
    }
}
