using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Enums;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// The measurements screen's menu of kinds (weight, measurements, pain, blood pressure, blood sugar, A1C): an icon
    /// and, on large layouts, a label per row; a tapped row goes to the click listener with its position.
    /// </summary>
    public class MeasurementsMenuAdapter : RecyclerView.Adapter
    {
        /// <summary>The row of the kind on screen; static, so the fragments mark their own kind.</summary>
        public static int SelectedItem { get; set; }

        private readonly Context context;
        private readonly int[] images;
        private readonly string[] texts;
        private readonly RecyclerView recyclerView;
        private IRecyclerViewItemClickListener listener;

        public MeasurementsMenuAdapter(Context context, int[] images, string[] texts, RecyclerView recyclerView)
        {
            this.context = context;
            this.images = images;
            this.texts = texts;
            this.recyclerView = recyclerView;
        }

        public MeasurementsMenuAdapter(Context context, int[] images, RecyclerView recyclerView) : this(context, images, null, recyclerView)
        {
        }

        public override int ItemCount => images.Length;

        public void SetRecyclerViewItemClickListener(IRecyclerViewItemClickListener listener) => this.listener = listener;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var row = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            row.AddView(new ImageView(context));
            row.AddView(new TextView(context));
            row.Click += (s, e) => listener?.OnItemClick(AdapterTypes.MeasurementsMenuAdapter, recyclerView.GetChildAdapterPosition(row));
            return new Holder(row);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var row = (LinearLayout)holder.ItemView;
            ((ImageView)row.GetChildAt(0)).SetImageResource(images[position]);
            ((TextView)row.GetChildAt(1)).Text = texts?[position] ?? "";
            row.Selected = position == SelectedItem;
        }

        private sealed class Holder : RecyclerView.ViewHolder
        {
            public Holder(View itemView) : base(itemView)
            {
            }
        }
    }
}
