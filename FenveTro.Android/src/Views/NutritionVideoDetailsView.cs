/*
 * Shows a nutrition video's details in a dialog-themed screen with Close and Play. The details are
 * fetched by NutritionId on a worker thread behind a loading dialog, and a failure flagged through
 * HasException is reported. Destroying the screen clears NutritionModel.DetailOpen.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using FenveTro.Android.Support;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>A video of the older nutrition library (NutritionVideoDetailsViewModel): its title and description; play it in the player; close.</summary>
    [Activity(Label = "Nutrition", Theme = "@style/CustomDialogTheme")]
    public class NutritionVideoDetailsView : BaseMvxActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NutritionVideoDetailsView);
            var viewModel = (NutritionVideoDetailsViewModel)ViewModel;
            FindViewById(Resource.Id.btnClose).Click += (s, e) => Finish();
            // Play reads NutritionVideo when tapped, not when wired, and hands its title, image
            // and video address to VideoPlayer as the "title", "img" and "fileRes" extras; a tap
            // before the details load passes null for all three.
            FindViewById(Resource.Id.btnPlay).Click += (s, e) => StartActivity(new Intent(this, typeof(VideoPlayer))
                .PutExtra("title", viewModel.NutritionVideo?.Title).PutExtra("img", viewModel.NutritionVideo?.ImageUrl).PutExtra("fileRes", viewModel.NutritionVideo?.VideoUrl));
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => viewModel.GetNutritionVideoDetails(viewModel.NutritionId));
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
