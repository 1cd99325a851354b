/*
 * Row holder for a two-line list row that finds both text views once by id; Update fills them with
 * a name and a date and shows or hides the second line.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace FenveTro.Android.Adapters
{
    public class StatsListViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextView2 { get; private set; }
        public TextView TextView { get; private set; }

        public StatsListViewHolder(View itemView) : base(itemView)
        {
            TextView = itemView.FindViewById<TextView>(Resource.Id.textView);
            TextView2 = itemView.FindViewById<TextView>(Resource.Id.textView2);
        }

        public void Update(string name, string date, int position)
        {
            TextView.Text = name;
            TextView2.Text = date;

            // WorkoutStatsListAdapter passes the entry's Id as this argument, so the summary row
            // with Id 0 shows no date line; Gone also frees the line's space, unlike Invisible.
            if (position == 0)
            {
                TextView2.Visibility = ViewStates.Gone;
            }
            else
            {
                TextView2.Visibility = ViewStates.Visible;
            }
        }
    }
}
