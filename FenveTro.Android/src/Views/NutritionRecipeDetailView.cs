using Android.Content.PM;
using Android.OS;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// A recipe of the eating plans (NutritionRecipeDetailViewModel, which loads it): name, calories, ingredients and
    /// steps, bound in its layout; like or unlike it; close.
    /// </summary>
    [Activity(Label = "Recipe", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class NutritionRecipeDetailView : BaseMvxActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NutritionRecipeDetailView);
            FindViewById(Resource.Id.btnClose).Click += (s, e) => Finish();
        }
    }

    /// <summary>The same recipe screen for a recipe opened from a dashboard tile (NutritionRecipeSummaryViewModel).</summary>
    [Activity(Label = "Recipe", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class NutritionRecipeSummaryView : NutritionRecipeDetailView
    {
    }
}
