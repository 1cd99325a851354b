/*
 * Binds a list of recipe models to recycled cells for a list-style Android view, showing each
 * recipe's name, thumbnail and a liked or unliked icon. GetView inflates a cell only when no
 * recycled view is offered, keeps its child views in a holder stored on the view's Tag, and lets
 * the holder refresh the cell from the recipe at that position. The holder also writes the
 * position into the Tag of the clickable views, and the shared click handlers read it back to find
 * the recipe. A tap on the heart reports a favorite action to the listener, and a tap on the rest
 * of the cell opens the recipe's detail screen.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Support;
using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM.Enums;
using FFImageLoading;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
using System;
using static Android.Widget.CalendarView;
using AndroidApp = Android.App.Application;
using System.CodeDom;
using Android.Content;
using Android.App;
using System.Collections.Generic;
using Android.Text;
using FenveTro.MVVM.Models.Nutrition;
using FenveTro.MVVM.Models;

namespace FenveTro.Android.Adapters
{
    public class NutritionRecipesAdapter : BaseAdapter
    {
        /// <summary>
        /// Read by index on every bind and click, so any position handed back by a view must still
        /// be valid for this same list instance.
        /// </summary>
        readonly List<NutritionNewestRecipeModel> recipes;
        readonly Context context;
        /// <summary>
        /// Receives heart-icon taps as AdapterTypes.RecipeFavorite together with the tapped
        /// position.
        /// </summary>
        readonly IRecyclerViewItemClickListener recyclerViewItemClickListener;
        /// <summary>
        /// Supplies the navigation service used when the body of a cell is tapped.
        /// </summary>
        readonly BaseViewModel baseViewModel;

        public NutritionRecipesAdapter(List<NutritionNewestRecipeModel> recipes, Context context, IRecyclerViewItemClickListener recyclerViewItemClickListener, BaseViewModel baseViewModel)
        {
            this.recipes = recipes;
            this.context = context;
            this.baseViewModel = baseViewModel;

            this.recyclerViewItemClickListener = recyclerViewItemClickListener;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            NutritionRecipesViewHolder holder;

            if (convertView == null)
            {
                // The context must be an Activity here, because its LayoutInflater is reached
                // through a cast.
                LayoutInflater layoutInflater = ((Activity)context).LayoutInflater;
                convertView = layoutInflater.Inflate(Resource.Layout.NutritionRecipeCell, parent, false);

                var recipename = convertView.FindViewById<TextView>(Resource.Id.recipename);
                var image = convertView.FindViewById<MvxCachedImageView>(Resource.Id.image);
                var imgFav = convertView.FindViewById<MvxCachedImageView>(Resource.Id.imgFav);
                var relativeLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);

                holder = new NutritionRecipesViewHolder(recipename, image, imgFav, relativeLayout);

                // Storing the holder on the view lets a recycled view take the else branch and
                // skip the FindViewById lookups.
                convertView.Tag = holder;
            }
            else
            {
                holder = (NutritionRecipesViewHolder)convertView.Tag;
            }

            // Update ViewHolder here

            var r = recipes[position];

            // Update writes the position tags that Item_Click and View_Click read back.
            holder.Update(r, position);

            // Removing before adding keeps one handler per view, since a recycled view arrives
            // with the handler still attached from an earlier position.
            holder.imgFav.Click -= Item_Click;
            holder.imgFav.Click += Item_Click;

            holder.relativeLayout.Click -= View_Click;
            holder.relativeLayout.Click += View_Click;

            return convertView;
        }

        /// <summary>
        /// Passes the position stored on the heart icon's Tag rather than the recipe, so the
        /// listener has to resolve it against the same list.
        /// </summary>
        void Item_Click(object sender, EventArgs e)
        {
            var o = sender as ImageView;
            recyclerViewItemClickListener.OnItemClick(AdapterTypes.RecipeFavorite, (int) o.Tag);
        }

        void View_Click(object sender, EventArgs e)
        {

            // (relativeLayout.Tag = position) in Update
            var relativeLayout = sender as RelativeLayout;
            int position = (int)relativeLayout.Tag;

            // The recipe id travels as an anonymous object with an IdRecipe member as the
            // navigation parameter.
            baseViewModel.NavigationService.Navigate<NutritionRecipeDetailViewModel, object>(new
            {
                IdRecipe = recipes[position].Id
            });
        }

        public override int Count
        {
            get { return recipes.Count; }
        }

        /// <summary>
        /// Adds 0.5 before truncating so the result rounds to the nearest pixel; for example, 210
        /// dp at density 2.75 is 577.5, plus 0.5 gives 578 pixels.
        /// </summary>
        int ConvertDpToPixels(float dp)
        {
            // Convert thumbnail width to pixels to avoid running this code in Bind
            float density = context.Resources.DisplayMetrics.Density;
            return (int)(dp * density + 0.5f);
        }

        /// <summary>
        /// Picks a thumbnail width of 210, 180 or 160 dp by the session's screen size class
        /// (xlarge, large, anything else) and returns it in pixels.
        /// </summary>
        int getWidthByScreen()
        {
            // Convert thumbnail width to pixels to avoid running this code in Bind

            if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
                return ConvertDpToPixels(210f);
            else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
                return ConvertDpToPixels(180f);
            else
                return ConvertDpToPixels(160f);
        }
        /// <summary>
        /// Always returns null; the adapter's own code reaches recipes by position instead.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
    }

    /// <summary>
    /// Holds one cell's child views so a recycled cell can be refreshed without looking them up
    /// again.
    /// </summary>
    class NutritionRecipesViewHolder : Java.Lang.Object
    {
        public TextView recipename;
        public MvxCachedImageView image;
        public MvxCachedImageView imgFav;
        public RelativeLayout relativeLayout;

        public NutritionRecipesViewHolder(TextView recipename, MvxCachedImageView image, MvxCachedImageView imgFav, RelativeLayout relativeLayout)
        {
            this.recipename = recipename;
            this.image = image;
            this.imgFav = imgFav;
            this.relativeLayout = relativeLayout;
        }

        /// <summary>
        /// Writes the same position into the Tag of the heart icon, the name and the layout, so
        /// whichever is clicked identifies its recipe; a view recycled to a new row receives the
        /// new position.
        /// </summary>
        public void Update(NutritionNewestRecipeModel recipe, int position)
        {
            recipename.Text = recipe.Name;
            image.ImagePath = recipe.ThumbnailFullUrl;

            // Session.Like and Session.Unlike are used as drawable resource ids for
            // SetImageResource.
            int likedImage = (recipe.HasLiked) ? Session.Like : Session.Unlike;

            imgFav.SetImageResource(likedImage);
            imgFav.Tag = position;
            recipename.Tag = position;
            relativeLayout.Tag = position;
            // Assigning replaces every other paint flag on the name, leaving underline as the only
            // one.
            recipename.PaintFlags = PaintFlags.UnderlineText;

        }
    }
}
