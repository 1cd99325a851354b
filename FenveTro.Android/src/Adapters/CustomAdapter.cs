using Android.Content;
using Android.Views;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// The side menu's rows: an icon and a label per entry of the index-aligned lists; the row of SelectedMenu shows
    /// its pressed icon.
    /// </summary>
    public class CustomAdapter : BaseAdapter
    {
        /// <summary>The row of the area on screen (the side menu's order, Dashboard = 0).</summary>
        public static int SelectedMenu { get; set; }

        private readonly Context context;
        private readonly int[] images;
        private readonly int[] imagesPressed;
        private readonly string[] texts;

        public CustomAdapter(Context context, int[] images, int[] imagesPressed, string[] texts)
        {
            this.context = context;
            this.images = images;
            this.imagesPressed = imagesPressed;
            this.texts = texts;
        }

        public override int Count => texts.Length;

        public override Java.Lang.Object GetItem(int position) => texts[position];

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView as LinearLayout;
            if (row == null)
            {
                row = new LinearLayout(context) { Orientation = Orientation.Horizontal };
                row.AddView(new ImageView(context));
                row.AddView(new TextView(context));
            }
            ((ImageView)row.GetChildAt(0)).SetImageResource(position == SelectedMenu ? imagesPressed[position] : images[position]);
            ((TextView)row.GetChildAt(1)).Text = texts[position];
            return row;
        }
    }
}
