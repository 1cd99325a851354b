/*
 * Row holder for a video list that finds the title text and difficulty image once. Update styles
 * the title with the session font and a fixed blue, sets its text, then turns a difficulty number
 * into a drawable.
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
    public class VideosListViewHolder : RecyclerView.ViewHolder
    {
        public TextView TextView { get; private set; }
        public ImageView DifficultyImageView { get; private set; }

        public VideosListViewHolder(View itemView) : base(itemView)
        {
            TextView = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
            DifficultyImageView = itemView.FindViewById<ImageView>(Resource.Id.imageStar);
        }

        /// <summary>
        /// Parsed once and shared by all holders instead of on every bind.
        /// </summary>
        private static readonly Color blue = Color.ParseColor("#2ba9e0");


        public void Update(string name, int imageId)
        {
            TextView.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            TextView.SetTextColor(blue);

            TextView.Text = name;

            // The default when imageId is not 1 to 5: 0, 6 or -1 all show Zero, while 3 maps to
            // Three.
            var resouceId = Resource.Drawable.Zero; // no_difficult
            switch (imageId)
            {
                case 1:
                    resouceId = Resource.Drawable.One; // simple
                    break;

                case 2:
                    resouceId = Resource.Drawable.Two; // medium
                    break;

                case 3:
                    resouceId = Resource.Drawable.Three; // hard
                    break;

                case 4:
                    resouceId = Resource.Drawable.Four; // extreme
                    break;

                case 5:
                    resouceId = Resource.Drawable.Five; // intens
                    break;
            }

            DifficultyImageView.SetImageResource(resouceId);
        }
    }
}
