/*
 * Shows the program categories in a two-column grid in a full-screen portrait activity and lets
 * the user switch to another training program. OnCreate restarts the app if it was not
 * initialised, then loads categories and programs off the UI thread before it binds the grid
 * adapter. Choices arrive as messenger messages. An OpenDialogMessage leads through difficulty and
 * restart-week dialogs that end in ChangeProgram, and an OpenVideoMessage opens VideoPlayer. Click
 * and refresh handlers are attached in OnResume and detached in OnPause, while messenger
 * subscriptions last from OnCreate to OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Java.Util;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Plugin.CurrentActivity;
using Serilog;
using System;
using System.Threading.Tasks;
using static FenveTro.MVVM.Constants.Constants;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Screen size, orientation and keyboard changes are handled by the activity itself, so they do
    /// not recreate it and run OnCreate's data load again.
    /// </summary>
    [Activity(Label = "FENVETRO", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class ProgramSelectionView : BaseOActivity
    {
        private ProgramSelectionViewModel viewModel;
        private Button btnClose;
        private IMvxMessenger _messenger;
        /// <summary>
        /// Keeping the tokens in fields keeps both subscriptions alive until OnDestroy unsubscribes
        /// them.
        /// </summary>
        private MvxSubscriptionToken _token;
        private MvxSubscriptionToken _token2;
        /// <summary>
        /// Set when VideoPlayer is launched so repeated video messages start only one player;
        /// OnResume clears it so a video can be opened again after returning.
        /// </summary>
        private bool IsVideoOnFullscreen;
        private AndroidX.RecyclerView.Widget.RecyclerView grid_categories;
        private Button btn_all_plans;

        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            var app = (FenveTroApplication)Application;
            // Restarts the app when its initialisation has not run, unless the activity is already
            // finishing; the return skips layout inflation, so none of the view fields are
            // assigned on this path.
            if (!app.isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            // The no-title window feature has to be requested before SetContentView, so these
            // calls must stay in this order.
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.ProgramSelectionLayout);

            analyticsService.LogScreen("ProgramSelection");

            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Main-thread delivery lets both handlers show dialogs and start activities directly.
            _token = _messenger.SubscribeOnMainThread<OpenDialogMessage>(async (obj) => await DisplayAlertDialogAsync(obj));
            _token2 = _messenger.SubscribeOnMainThread<OpenVideoMessage>(DisplayVideoInFullScreen);

            viewModel = (ProgramSelectionViewModel)ViewModel;

            btnClose = FindViewById<Button>(FenveTro.Android.Resource.Id.btnClose);
            TextView selectionText = FindViewById<TextView>(FenveTro.Android.Resource.Id.selectionText);
            grid_categories = FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(FenveTro.Android.Resource.Id.grid_categories);
            btn_all_plans = FindViewById<Button>(FenveTro.Android.Resource.Id.btn_all_plans);

            // When opened from the dashboard the close button is hidden but still looked up, so
            // the click wiring in OnResume and OnPause keeps working.
            if (viewModel.IsFromDashboard)
            {
                btnClose.Visibility = ViewStates.Gone;
            }

            selectionText.SetTextColor(Color.White);
            selectionText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // The awaited load finishes before the adapter is built, so the adapter receives
            // filled ProgramCategories; because OnCreate yields here, OnResume runs before the
            // grid is bound.
            await LoadData();

            grid_categories.SetLayoutManager(new AndroidX.RecyclerView.Widget.GridLayoutManager(this, 2)); // Two columns
            ProgramCategoryAdapter adapter = new ProgramCategoryAdapter(viewModel.ProgramCategories, this, viewModel, btn_all_plans);
            grid_categories.SetAdapter(adapter);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Detaching here mirrors the attach in OnResume, so each resume leaves exactly one
            // handler on each event.
            btnClose.Click -= BtnClose_Click;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        protected override void OnResume()
        {
            base.OnResume();
            btnClose.Click += BtnClose_Click;

            ErrorHandling.Refresh += ErrorHandling_Refresh;

            IsVideoOnFullscreen = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional because OnCreate can return through the restart path before the
            // messenger is resolved.
            _messenger?.Unsubscribe<OpenDialogMessage>(_token);
            _messenger?.Unsubscribe<OpenVideoMessage>(_token2);
        }

        /// <summary>
        /// Closes this activity without calling the base implementation.
        /// </summary>
        public override void OnBackPressed()
        {
            this.Finish();
        }

        /// <summary>
        /// Reloads the data whenever ErrorHandling raises Refresh; it only fires while the activity
        /// is resumed.
        /// </summary>
        private async void ErrorHandling_Refresh(object sender, bool e)
        {
            await LoadData();
        }

        private async Task LoadData()
        {
            // Categories load first and the program list second, each on a pool thread; the
            // loading dialog is dismissed after both, and the view model's exception flag is
            // checked only then.
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() =>
            {
                viewModel.GetProgramCategories();
            });

            await Task.Run(() =>
            {
                viewModel.GetProgramList();
            });

            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("Program", this, !viewModel.IsFromDashboard ? true : false);
                return;
            }
        }


        private void BtnClose_Click(object sender, EventArgs e)
        {
            btnClose.Click += (a, c) => StartActivity(typeof(MyProgramView));
            this.Finish();
        }

        /// <summary>
        /// Extras are passed by string key, so a renamed key here must also change where
        /// VideoPlayer reads it.
        /// </summary>
        private void DisplayVideoInFullScreen(OpenVideoMessage obj)
        {
            if (IsVideoOnFullscreen) return;
            IsVideoOnFullscreen = true;

            Intent intent = new Intent(this, typeof(VideoPlayer));

            intent.PutExtra("title", obj.SelectedProgram.FormattedName);
            intent.PutExtra("cast", obj.SelectedProgram.VideoUrl);
            intent.PutExtra("img", obj.SelectedProgram.ImageUrl);
            intent.PutExtra("fileRes", obj.SelectedProgram.MobileVideoUrl);
            intent.PutExtra("pos", 0);

            this.StartActivity(intent);
        }

        private async Task DisplayAlertDialogAsync(OpenDialogMessage obj)
        {
            // Stored first because both the dialogs and ChangeProgram read the selected program
            // from the view model.
            viewModel.SelectedProgram = obj.SelectedProgram;

            // With ProgramId 1 or a dashboard origin the program changes at once, with restart set
            // and no dialogs.
            if (SecurityContext.ProgramId == 1)
            {
                await ChangeProgram(true);
                return;
            }

            if (viewModel.IsFromDashboard)
            {
                await ChangeProgram(true);
                return;
            }

            analyticsService.LogClick("NewProgramSelectButton", viewModel.SelectedProgram.Name);
            // A harder program gets a warning first. For example, difficulty 3 against a user
            // level of 2 shows the warning, and OK applies the change. In week one it is applied
            // directly; later weeks go through the restart dialog.
            if (viewModel.IsWeekOne)
            {
                if (viewModel.SelectedProgram.FitnessLevelDifficulty > viewModel.UserFitnessLevelDifficulty)
                {
                    PopupHelper.ShowAlertDialog(this, GetString(Resource.String.title_attention), string.Format(GetString(Resource.String.m_more_difficult_level), viewModel.SelectedProgram.Name), "OK", async (s, de) =>
                    {
                        await ChangeProgram(true);
                    }, "Cancel");
                }
                else
                {
                    await ChangeProgram(true);
                }
            }
            else
            {
                if (viewModel.SelectedProgram.FitnessLevelDifficulty > viewModel.UserFitnessLevelDifficulty)
                {
                    PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.m_more_difficult_level), viewModel.SelectedProgram.Name), "OK", (s, d) =>
                    {
                        ShowRestartDialog();
                    }, "Cancel");
                }
                else
                {
                    ShowRestartDialog();
                }
            }
        }

        private void ShowRestartDialog()
        {
            // Restart week calls ChangeProgram(true). Continue week appears only when the selected
            // program differs from the current one. With current and selected program 5, both its
            // text and handler are null, leaving only Restart and Cancel.
            PopupHelper.ShowAlertDialog(this, GetString(Resource.String.title_attention), string.Format(GetString(Resource.String.m_new_program), viewModel.CurrentWeekName), GetString(Resource.String.btn_restart_week), async (s, de) =>
            {
                analyticsService.LogClick("NewProgramRestartWeekButton", null);
                await ChangeProgram(true);
            }, viewModel.SelectedProgram.Id != viewModel.ProgramId ? GetString(Resource.String.btn_continue_week) : null, (viewModel.SelectedProgram.Id != viewModel.ProgramId) ? async (s, de) =>
            {
                analyticsService.LogClick("NewProgramContinueWeekButton", null);
                await ChangeProgram(false);
            } : null,
                "Cancel");
        }

        /// <summary>
        /// The flag becomes viewModel.Restart. The dashboard path saves through the signup update;
        /// the other path saves the program and then, with calendar access, reorders calendar
        /// events.
        /// </summary>
        async Task ChangeProgram(bool v)
        {
            // Set before the update so Session records that the program change came from this
            // screen.
            Session.FromSelection = true;
            PopupHelper.ShowLoadingDialog(this, "Loading");

            viewModel.Restart = v;

            if (viewModel.IsFromDashboard)
            {
                await viewModel.UpdateProgramForSignupAsync();
            }
            else
            {
                await viewModel.UpdateProgramAsync();

                if (SessionContext.CanAccessCalendar)
                {
                    // The two removals run before the whole program is added back, so the order
                    // must be kept.
                    RemoveAllCalendarEventsFromStartingToday();
                    RemoveCalendarEventsFromCurrentDate();
                    AddWholeProgramToCalendar();
                }
            }
            PopupHelper.DismissLoadingDialog(this);

            if (viewModel.HasException)
            {
                // On failure the activity stays open, so the user can choose again.
                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.title_network), GetString(Resource.String.msg_connection), "OK", null, "", null, "", null);
            }
            else
            {
                SecurityContext.IsProgramFinished = false;
                if (viewModel.IsFromDashboard)
                {
                    // Cleared before navigating, so the view model no longer treats later changes
                    // as coming from the dashboard.
                    viewModel.IsFromDashboard = false;
                    await viewModel.NavigationService.Navigate<DashboardViewModel>();
                    Finish();
                }

                Finish();
            }
        }

    }
}
