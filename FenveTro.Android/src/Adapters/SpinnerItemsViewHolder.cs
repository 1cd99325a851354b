/*
 * Row holder for a spinner-style list that finds the row's text, arrow image and delete image once
 * by id, when the holder is built. Binding code can then set them directly on every rebind instead
 * of searching the view tree again.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using static Android.App.ActionBar;

namespace FenveTro.Android.Adapters
{
    public class SpinnerItemsViewHolder : RecyclerView.ViewHolder
    {
        public TextView textView { get; set; }
        public ImageView imageView { get; set; }
        public ImageView imgDeleteWorkoutType { get; set; }

        public SpinnerItemsViewHolder(View itemView) : base(itemView)
        {
            textView = itemView.FindViewById<TextView>(Resource.Id.text);
            imageView = itemView.FindViewById<ImageView>(Resource.Id.imgArrow);
            imgDeleteWorkoutType = itemView.FindViewById<ImageView>(Resource.Id.imgDeleteWorkoutType);
        }
    }
}
