/*
 * Holds the views of one swap recipe cell, public so the owning adapter can reach them. Update
 * fills the name and the image from the recipe and stores the row position as the Tag of the name
 * and the button. Click handlers can then read the position back from the tapped view.
 */
using Android.Widget;
using FenveTro.MVVM.Models.Nutrition;
using FFImageLoading.Cross;

namespace FenveTro.Android.Adapters
{
    /// <summary>A swap recipe cell's views; Update shows the recipe and tags its name and button with the row position.</summary>
    public class SwapRecipeViewHolder : Java.Lang.Object
    {
        public TextView recipename;
        /// <summary>
        /// MvxCachedImageView loads whatever ImagePath names, here the recipe's thumbnail URL.
        /// </summary>
        public MvxCachedImageView image;
        public TextView txtDistributor;
        public Button btnChooseRecipe;

        public SwapRecipeViewHolder(TextView recipename, MvxCachedImageView image, TextView txtDistributor, Button btnChooseRecipe)
        {
            this.recipename = recipename;
            this.image = image;
            this.txtDistributor = txtDistributor;
            this.btnChooseRecipe = btnChooseRecipe;
        }

        public void Update(NutritionNewestRecipeModel recipe, int position)
        {
            recipename.Text = recipe.Name;
            image.ImagePath = recipe.ThumbnailFullUrl;
            // The position is stored as a boxed int; Update must run on every bind so a recycled
            // cell's tags match its new row.
            recipename.Tag = position;
            btnChooseRecipe.Tag = position;
        }
    }
}
