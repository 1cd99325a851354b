/*
 * List adapter that shows swappable recipes, reusing rows through a holder kept in each row's Tag.
 * GetView inflates a row only when no recycled view is given, then binds the recipe at that
 * position and wires two click handlers. A tap on the choose button sends the row position to the
 * item-click listener, and a tap on the recipe name navigates to the recipe detail screen with
 * that recipe's Id. Both handlers cast the sender's Tag to an int position, so that Tag must hold
 * the row position by the time of the click.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Models;
using System;
using System.Collections.Generic;
using Android.Graphics;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Navigation;
using FenveTro.MVVM.Models.Nutrition;
using Java.Lang;

namespace FenveTro.Android.Adapters
{
    public class SwapRecipeAdapter : BaseAdapter
    {
        // Underlying data set (recipes)
        private readonly List<NutritionNewestRecipeModel> swapRecipes;

        // Context in which the ListView controls are used
        private readonly Context context;

        /// <summary>
        /// Receives choose-button clicks; shared with whichever screen owns the list.
        /// </summary>
        private readonly IRecyclerViewItemClickListener recyclerViewItemClickListener;

        /// <summary>
        /// Used only for its NavigationService when a recipe name is tapped.
        /// </summary>
        private readonly FenveTro.MVVM.ViewModels.BaseViewModel viewModel;

        // Constructor
        public SwapRecipeAdapter(List<NutritionNewestRecipeModel> swapRecipes, Context context,
            IRecyclerViewItemClickListener recyclerViewItemClickListener, FenveTro.MVVM.ViewModels.BaseViewModel viewModel)
        {
            this.swapRecipes = swapRecipes;
            // Count is fixed here: a null list gives 0, and items added to or removed from the
            // list later do not change it.
            this.Count = swapRecipes?.Count ?? 0;
            this.context = context;
            this.recyclerViewItemClickListener = recyclerViewItemClickListener;
            this.viewModel = viewModel;
        }

        public override long GetItemId(int position)
        {
            // A row's id is simply its position.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SwapRecipeViewHolder holder;

            // A null convertView means no recycled row is available, so the layout is inflated and
            // the child views are looked up once; otherwise the holder saved in Tag is reused.
            if (convertView == null) // no view to re-use, create new
            {
                // Get inflater for Context "context"
                var inflater = ((Activity)context).LayoutInflater;

                // Layout for items in list
                convertView = inflater.Inflate(Resource.Layout.SwapRecipeItemLayout, parent, false);

                var recipeName = convertView.FindViewById<TextView>(FenveTro.Android.Resource.Id.recipename); ;

                // Control top on left
                var txtImage = convertView.FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.recipeImageView);

                // Control to right of image
                var txtDistributor = convertView.FindViewById<TextView>(Android.Resource.Id.Text1);

                var buttonChoose = convertView.FindViewById<Button>(Resource.Id.ChooseRecipeButton);

                holder = new SwapRecipeViewHolder(recipeName, txtImage, txtDistributor, buttonChoose);

                // Save the row data in the holder
                convertView.Tag = holder;
            }
            else
            {
                // A recycled row already carries its holder, so no view lookups repeat.
                holder = (SwapRecipeViewHolder)convertView.Tag;
            }

            // Save the row data in a convenient place (the entity class)
            var newestRec = swapRecipes[position];

            holder.Update(newestRec, position);

            // Set or update data in the holder
            holder.btnChooseRecipe.Click -= Item_Click;
            // Removing before adding keeps exactly one handler per button; without it, a recycled
            // row would fire once for every earlier bind.
            holder.btnChooseRecipe.Click += Item_Click;

            holder.recipename.Click -= Recipename_Click;
            holder.recipename.Click += Recipename_Click;

            return convertView;
        }

        public override int Count { get; }

        private void Recipename_Click(object sender, EventArgs e)
        {
            TextView imageView = sender as TextView;

            // The Tag is unboxed to int, so a null or non-int Tag throws here.
            var swappurchasedrecipeModel = swapRecipes[(int)imageView.Tag];
            // The detail screen receives the recipe Id inside an anonymous object as recipeId.
            viewModel.NavigationService.Navigate<NutritionRecipeDetailViewModel, object>(
                new
                {
                    recipeId = swappurchasedrecipeModel.Id
                });
        }

        private void Item_Click(object sender, EventArgs e)
        {
            Button btnChooseRecipe = sender as Button;
            // The adapter type is sent along so a listener shared by several lists can tell where
            // the click came from.
            recyclerViewItemClickListener.OnItemClick(AdapterTypes.SwapRecipeAdapter, (int)btnChooseRecipe.Tag);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
    }
}
