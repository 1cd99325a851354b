/*
 * Shows a dialog-styled activity where the user picks a replacement recipe from a three-column
 * grid. OnCreate sizes and positions the window, subscribes to messenger messages, and loads the
 * candidates on a background thread behind a loading dialog. A SwapRecipeMessage triggers the
 * swap; when it succeeds, a SwapMessage is published and the activity closes. The close button and
 * the ErrorHandling.Refresh retry hook are attached in OnResume and detached in OnStop, while the
 * message subscriptions live until OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Support;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Nutrition;
using FenveTro.MVVM.Resources;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using Plugin.CurrentActivity;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [Activity(
      Label = "FENVETRO",
      Theme = "@style/NutritionDialogTheme"
      )]
    public class SwapRecipeView : BaseOActivity
    {
        /// <summary>
        /// Resolved once per instance from the MvvmCross container and used both to subscribe and
        /// to publish.
        /// </summary>
        private readonly IMvxMessenger _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private SwapRecipeViewModel viewModel;
        /// <summary>
        /// Subscription tokens are kept so OnDestroy can unsubscribe; each is null if OnCreate
        /// returned before subscribing.
        /// </summary>
        private MvxSubscriptionToken token;
        private MvxSubscriptionToken token2;

        private Button btnClose;
        private CorrectMvxRecyclerView swaprecipes;
      
     
        /// <summary>
        /// Runs on the main thread through SubscribeOnMainThread, so the dialog calls and Finish
        /// touch the UI safely around the awaited background work.
        /// </summary>
        private async void SwapRecipe(SwapRecipeMessage obj)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // First throws InvalidOperationException if no loaded recipe has the message's id.
            var recipe= viewModel.SwapRecipes.First(a => a.Id == obj.recipeId);
            await Task.Run(() => viewModel.SwapRecipe(recipe.Id));
            PopupHelper.DismissLoadingDialog(this);
            // HasException is read only after the awaited call, so it reflects this swap attempt.
            if (viewModel.HasException)
            {
                ErrorHandling.ShowNoNetworkMessage(this);
            }
            else
            {
                // Other screens learn of the swap through this message before this one closes.
                _messenger.Publish(new SwapMessage(this));
                Finish();
            }
        }

        /// <summary>
        /// A message with isFinished false opens the loading dialog, and a later one with
        /// isFinished true closes it and reports any failure.
        /// </summary>
        private void HasLikedChange(FenveTro.MVVM.Messages.HasLikedMessage obj)
        {
            if (!obj.isFinished)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
            }
            else
            {
                PopupHelper.DismissLoadingDialog(this);
                if (obj.HasException)
                    ErrorHandling.ShowNoNetworkMessage(this);
            }

        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
              base.OnCreate(savedInstanceState);
            
               // If the application object has not finished initialising, the app is restarted and
               // the rest of setup is skipped.
               if (!((FenveTroApplication)Application).isAppInitialized && !this.IsFinishing)
               {
                     AppRestartHelper.RestartApp(this);
                     return;
               }
            SetContentView(Resource.Layout.swap_recipe);
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            int widthPixels = LayoutMethods.GetWidthGutterPixelNutritionPopUp(this);
            int heightPixels = LayoutMethods.GetHeightGutterPixelNutritionPopUp(this);

            WindowManagerLayoutParams paras = Window.Attributes;
            paras.X = LayoutMethods.GetExtraXPositionNutritionPopup(this);
            paras.Y = LayoutMethods.GetExtraYPositionNutritionPopup();
            // Window size is the display minus the gutters, e.g. a 1920-pixel-high display with a
            // 200-pixel gutter gives a 1720-pixel-high window, anchored to the bottom.
            paras.Height = Resources.DisplayMetrics.HeightPixels - heightPixels;
            paras.Width = Resources.DisplayMetrics.WidthPixels - widthPixels;
            paras.Gravity = GravityFlags.Bottom;
            Window.Attributes = paras;

            var swaprecipe = FindViewById<TextView>(Resource.Id.swaprecipe);
           
            swaprecipes = FindViewById<CorrectMvxRecyclerView>(Resource.Id.swaprecipes);
            btnClose = FindViewById<Button>(Resource.Id.btnClose);
            swaprecipe.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            viewModel = (SwapRecipeViewModel)ViewModel;
            // Copies the tab index from a static field of the daily details view so the view model
            // knows which tab started the swap.
            viewModel.LastActiveTabIndex = NutritionPlanDailyDetailsView.currentTab;
            swaprecipes.SetLayoutManager(new GridLayoutManager(this, 3));
            token = _messenger.SubscribeOnMainThread<SwapRecipeMessage>(SwapRecipe);
            token2 = _messenger.SubscribeOnMainThread<HasLikedMessage>(HasLikedChange);
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // Loads the candidates off the UI thread, and the dialog is dismissed when the load
            // completes.
            await Task.Run(() => viewModel.GetSwapRecipes());
            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
            {
                // After a failure, ErrorHandling_Refresh retries this same load when the error
                // handler raises Refresh.
                ErrorHandling.ShowErrorMessage("Swap Recipe Selection", this);
                return;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            btnClose.Click += BtnClose_Click;
            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (token != null)
                _messenger?.Unsubscribe<SwapRecipeMessage>(token);
            if (token2 != null)
                _messenger?.Unsubscribe<HasLikedMessage>(token2);

        }

        protected override void OnStop()
        {
            base.OnStop();
            btnClose.Click -= BtnClose_Click;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        private async void ErrorHandling_Refresh(object sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => viewModel.GetSwapRecipes());
            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("Swap Recipe Selection", this);
                return;
            }
        }
    }
}
