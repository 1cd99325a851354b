/*
 * Shows a dialog-styled activity where the user drags categories into a new order and then saves
 * it, resets it to defaults, or leaves. OnCreate checks app initialization and network, sizes the
 * window and binds the view model's categories to a DraggableListAdapter. The adapter reports
 * analytics events back through OnAnalyticsEvent into a local list. Button handlers are attached
 * in OnResume and detached in OnPause. Save and Reset run view-model work on a background task
 * behind a loading dialog, then read vm.HasException: on error they show errorDialog and reattach
 * the handler, on success they log the queued events, publish an AlertMessage and finish.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;
using Serilog;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// NoHistory keeps the activity out of the back stack once the user leaves it, so returning
    /// never lands on a stale popup.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/CustomDialogTheme", NoHistory = true)]

    public class PopupCategoryView : BaseOActivity
    {
        DraggableListView workoutList;
        PopupCategoryViewModel vm;
        View btnCancel, btnSave,btnReset;
        AlertDialog.Builder errorDialog;
        /// <summary>
        /// Events from the adapter are held here and logged only after a successful save or reset;
        /// if the popup is closed any other way they are dropped with the activity.
        /// </summary>
        readonly List<KeyValuePair<string, string>> analyticsEvents = new List<KeyValuePair<string, string>>();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			// Returning here skips SetContentView and every FindViewById, so the button fields
			// stay null; that is why OnResume and OnPause null-check each button.
			if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
			{
				AppRestartHelper.RestartApp(this);
				return;
			}
			// The same early return applies without network: no layout is set and no handlers are
			// attached, and the error dialog's OK button finishes the activity.
			if (!DownloadSupport.IsNetworkAvailable(this))
			{
				ShowErrorDialog(GetString(Resource.String.InternetRequiredTitle), GetString(Resource.String.InternetRequiredBodyText));
				return;
			}
            // Android requires window features to be requested before SetContentView, so this
            // order must be kept.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.popup_category_view);
            var metrics = Resources.DisplayMetrics;
            var layout = FindViewById<RelativeLayout>(Resource.Id.lytMain);
			btnCancel = FindViewById(Resource.Id.btnCancel);
			btnSave = FindViewById(Resource.Id.btnSave);
            btnReset = FindViewById(Resource.Id.btnReset);

			// On TV devices focus starts on Cancel, giving D-pad navigation an element to begin
			// from.
			if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
			{ btnCancel.RequestFocus(); }
            // Integer division runs before the multiply: on a 1080 x 1920 display the width is
            // (1080 / 3) * 2 = 720 and the height is 1920 - 100 = 1820, and X shifts the window 20
            // px.
            var attr = Window.Attributes;
            attr.X = 20;
            attr.Height = metrics.HeightPixels - 100;
            attr.Width = (metrics.WidthPixels / 3) * 2;
            Window.Attributes = attr;

            // InScaled = false decodes the popup_title bitmap at its stored pixel size without
            // density scaling, and InSampleSize = 1 means no downsampling.
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InSampleSize = 1,
                InScaled = false
            };
            DraggableListAdapter adapter;
            using (Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.popup_title, options))
            {
                using (Drawable background = new BitmapDrawable(Resources, bitmap))
                {
                    layout.Background = background;
                }
            }
            workoutList = FindViewById<DraggableListView>(Resource.Id.workoutList);
            vm = (PopupCategoryViewModel)this.ViewModel;
            if (vm.HasException)
            {
                // Logout, SecurityContext.Clear and Finish run only when both flags are set;
                // Finish does not return, so the lines below still execute.
                if (SessionContext.HasExpectationFailed) 
                {
                    vm.Logout();
                    SecurityContext.Clear();
                    Finish();
                }
            }
            // With no categories no adapter is set and the list stays empty, but the buttons are
            // still wired in OnResume.
            if (vm.Categories == null) return;
            // The adapter gets the tag-order kind and OnAnalyticsEvent as its callback, which is
            // how the analyticsEvents list fills.
            adapter = new DraggableListAdapter(this, vm.Categories, vm.UserTagOrderFor, OnAnalyticsEvent);
            workoutList.Adapter = adapter;

            
        }


        protected override void OnPause()
        {
            base.OnPause();
            // Each += in OnResume is matched by a -= here, so a pause/resume cycle never leaves a
            // handler attached twice.
            if (btnCancel != null) { btnCancel.Click -= btnClose_Click; }
            if (btnSave != null) { btnSave.Click -= btnSave_Click; }
            if (btnReset != null) { btnReset.Click -= BtnReset_Click; }
        }
        protected override void OnResume()
        {
            base.OnResume();
            if (btnCancel != null) { btnCancel.Click += btnClose_Click; }
            if (btnSave != null) { btnSave.Click += btnSave_Click; }
            if (btnReset != null) { btnReset.Click += BtnReset_Click; }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            errorDialog?.Dispose();
        }
        void OnAnalyticsEvent(string eventName, string eventContent) => analyticsEvents.Add(new KeyValuePair<string, string>(eventName, eventContent));
        void btnClose_Click(object sender, EventArgs e)
        {
            // checkChange is read through the type rather than this adapter instance. The first
            // true entry opens a single confirmation and returns; "Yes" finishes and "No" keeps
            // the popup open.
            foreach (bool check in DraggableListAdapter.checkChange)
            {
                if (check)
                {
                    PopupHelper.ShowAlertDialog(
                        this, "",
                        "You have unsaved changes. Are you sure you want to exit?",
                        "Yes", async (sen, de) => {
                            Finish();
                        },
                        "No", null);
                    return;
                }
            }
            Finish();
        }
        void BtnReset_Click(object sender, EventArgs e)
        {
            // Unsubscribing at the start of the tap stops a double tap from opening a second
            // confirmation. A failed reset attaches it again; otherwise it comes back only through
            // OnResume, so dismissing the dialog with a back press leaves Reset dead until the
            // activity resumes.
            btnReset.Click -= BtnReset_Click;
            // If UserTagOrderFor matches none of the three cases, the confirmation is shown with
            // this empty message.
            string categoryName = "";
            switch (vm.UserTagOrderFor)
            {
                case UserTagOrderFor.WorkoutProgram:
                    categoryName = GetString(Resource.String.ResetToDefaultText1);
                    break;
                case UserTagOrderFor.NutritionProgram:
                    categoryName = GetString(Resource.String.ResetToDefaultText2);
                    break;
                case UserTagOrderFor.PRIVEREN:
                    categoryName = GetString(Resource.String.ResetToDefaultText3);
                    break;
            }
            // "Save" runs the reset, while "Cancel" closes the whole popup without resetting, not
            // just the confirmation.
            PopupHelper.ShowAlertDialog(
                this, "",
                categoryName,
                "Save", async (i, de) => {
                    PopupHelper.ShowLoadingDialog(this, "Loading");
                    // Each case passes the enum cast to int to ResetTagOrder on the thread pool,
                    // then dismisses the loading dialog on the UI thread.
                    switch (vm.UserTagOrderFor)
                    {
                        case UserTagOrderFor.WorkoutProgram:
                            await Task.Run(async () =>
                            {
                                await vm.ResetTagOrder((int)UserTagOrderFor.WorkoutProgram);
                            });

                            RunOnUiThread(() =>
                            {
                                PopupHelper.DismissLoadingDialog(this);
                            });
                            break;
                        case UserTagOrderFor.NutritionProgram:
                            {
                                await Task.Run(async () =>
                                {
                                    await vm.ResetTagOrder((int)UserTagOrderFor.NutritionProgram);
                                });

                                RunOnUiThread(() =>
                                {
                                    PopupHelper.DismissLoadingDialog(this);
                                });

                                break;
                            }
                        case UserTagOrderFor.PRIVEREN:
                            {
                                await Task.Run(async () =>
                                {
                                    await vm.ResetTagOrder((int)UserTagOrderFor.PRIVEREN);
                                });

                                RunOnUiThread(() =>
                                {
                                    PopupHelper.DismissLoadingDialog(this);
                                });
                                break;
                            }
                    }
                    // Only the error path reattaches the Reset handler, so a failed reset can be
                    // retried; success finishes the activity instead.
                    if (vm.HasException)
                    {
                        btnReset.Click += BtnReset_Click;
                        errorDialog = new global::Android.App.AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
                        errorDialog.SetMessage(this.GetString(Resource.String.erCategorySave));
                        errorDialog.SetPositiveButton("Ok", delegate (object sen, DialogClickEventArgs c) { });
                        if (!this.IsFinishing) RunOnUiThread(() => errorDialog.Show());
                    }
                    else
                    {
                        foreach (KeyValuePair<string, string> analyticsEvent in analyticsEvents)
                        {
                            analyticsService.LogClick(analyticsEvent.Key, analyticsEvent.Value);
                        }
                        // The generic name is kept when UserTagOrderFor matches none of the listed
                        // kinds; the same mapping appears in btnSave_Click.
                        string eventName = "EditCategorySave";
                        switch (vm.UserTagOrderFor)
                        {
                            case UserTagOrderFor.WorkoutProgram:
                                eventName = "EditWorkoutCategorySave";
                                break;
                            case UserTagOrderFor.NutritionProgram:
                                eventName = "EditNutritionCategorySave";
                                break;
                            case UserTagOrderFor.PRIVEREN:
                                eventName = "EditPRIVERENCategorySave";
                                break;
                        }
                        analyticsService.LogClick(eventName);
                        // The message is published before Finish, so subscribers are notified
                        // while this activity still exists.
                        Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish<AlertMessage>(new AlertMessage(this, ""), false);
                        Finish();
                    }
                },
                "Cancel", (s, de) =>
                {
                    Finish();
                },
                "", null);

        }
        async void btnSave_Click(object sender, EventArgs e)
        {
            // Unsubscribing first keeps a second tap from starting another save while DoSave runs.
            // The activity finishes on success; after an error the handler is attached again so
            // the save can be retried.
            btnSave.Click -= btnSave_Click;
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // DoSave is called synchronously inside Task.Run, so the save runs off the UI thread
            // while the loading dialog stays visible.
            await Task.Run(() =>
            {
                vm.DoSave();
            });

            RunOnUiThread(() =>
            {
                PopupHelper.DismissLoadingDialog(this);
            });

            // HasException is read after the task completes, so it reflects the save that was just
            // run.
            if (vm.HasException)
            {
                btnSave.Click += btnSave_Click;
                errorDialog = new global::Android.App.AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
                errorDialog.SetMessage(this.GetString(Resource.String.erCategorySave));
                errorDialog.SetPositiveButton("Ok", delegate (object sen, DialogClickEventArgs c) { });
                if (!this.IsFinishing) RunOnUiThread(() => errorDialog.Show());
            }
            else
            {
                // Queued adapter events are logged first, followed by one save event named after
                // the tag-order kind.
                foreach (KeyValuePair<string, string> analyticsEvent in analyticsEvents)
                {
                    analyticsService.LogClick(analyticsEvent.Key, analyticsEvent.Value);
                }
                string eventName = "EditCategorySave";
                switch (vm.UserTagOrderFor)
                {
                    case UserTagOrderFor.WorkoutProgram:
                        eventName = "EditWorkoutCategorySave";
                        break;
                    case UserTagOrderFor.NutritionProgram:
                        eventName = "EditNutritionCategorySave";
                        break;
                    case UserTagOrderFor.PRIVEREN:
                        eventName = "EditPRIVERENCategorySave";
                        break;
                }
                analyticsService.LogClick(eventName);

                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish<AlertMessage>(new AlertMessage(this, ""), false);
                Finish();
            }
        }


        void ShowErrorDialog(string errorTitle, string errorMessage)
        {
            // The builder is created only while errorDialog is null; if a save or reset error has
            // already built one, that builder and its message are shown instead.
            if (errorDialog == null) 
            {
                errorDialog = new global::Android.App.AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
                errorDialog.SetTitle(errorTitle);
                errorDialog.SetMessage(errorMessage);
                // OK finishes the activity because, on this path, no layout was set and the popup
                // has nothing usable to show.
                errorDialog.SetPositiveButton("OK", delegate (object sender, DialogClickEventArgs de) {
                    Finish();
                });
            }
            // Show is skipped once the activity is finishing, and it is posted to the UI thread.
            if (!IsFinishing) RunOnUiThread(() => errorDialog.Show());
        }

    }
}
