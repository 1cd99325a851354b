using Android.Views;
using Android.Widget;

namespace FenveTro.Android.Adapters
{
    /// <summary>A category row of the reorder list: its name and whether it is shown.</summary>
    public class CategoryListViewHolder : Java.Lang.Object
    {
        private readonly TextView name;
        private readonly CheckBox check;

        /// <summary>The last two (a drag handle and a divider) are optional.</summary>
        public CategoryListViewHolder(TextView name, CheckBox check, View dragHandle, View divider)
        {
            this.name = name;
            this.check = check;
        }

        public void Update(string text, bool isActive)
        {
            name.Text = text;
            check.Checked = isActive;
        }
    }
}
