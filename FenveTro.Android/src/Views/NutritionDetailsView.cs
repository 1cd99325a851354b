/*
 * Shows a recipe's details in a dialog-themed screen: after the layout and close button are set
 * up, the recipe is fetched by the view model's NutritionId behind a loading dialog, and a failure
 * the view model flags through HasException is reported. Destroying the screen clears
 * NutritionModel.DetailOpen.
 */
using System.Threading.Tasks;
using Android.OS;
using FenveTro.Android.Support;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>A recipe of the older nutrition library (NutritionDetailsViewModel): its title and description; close.</summary>
    [Activity(Label = "Nutrition", Theme = "@style/CustomDialogTheme")]
    public class NutritionDetailsView : BaseMvxActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NutritionDetailsView);
            FindViewById(Resource.Id.btnClose).Click += (s, e) => Finish();
            var viewModel = (NutritionDetailsViewModel)ViewModel;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // Task.Run keeps the fetch off the UI thread; the async void OnCreate returns here and
            // finishes when the fetch ends.
            await Task.Run(() => viewModel.GetRecipeDetails(viewModel.NutritionId));
            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
                ErrorHandling.ShowErrorMessage("Nutrition", this, false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NutritionModel.DetailOpen = false;
        }
    }
}
