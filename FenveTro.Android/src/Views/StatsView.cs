/*
 * Shows a landscape workout-log screen: a list of logged workouts with a summary row, a detail
 * panel for one workout, and OxyPlot charts of heart rate, calories, ratings, zone split and
 * completion. OnCreate binds and styles the views, loads stats through StatsViewModel and hands
 * off to DisplayUI, which fills or refreshes the list adapter and builds the three weekly trend
 * charts. Filter changes, error refreshes and deletes repeat that load-then-DisplayUI path.
 * Tapping a row goes through OnItemClick to WorkoutList_ItemClick, which loads one workout and
 * fills the detail panel, both pies and the heart-rate chart. The position, id and saved name it
 * records, together with the adapter's static SelectedItem, are what the rename and delete flows
 * act on. Event handlers are attached in OnResume and detached in OnPause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using static Android.Widget.RadioGroup;
using HorizontalAlignment = OxyPlot.HorizontalAlignment;
using VerticalAlignment = OxyPlot.VerticalAlignment;
using ViewStates = Android.Views.ViewStates;
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Android.Text.Method;
using Android.Views.InputMethods;
using FenveTro.MVVM.Constants;
using static FenveTro.MVVM.Constants.Constants;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SensorLandscape lets the screen turn between the two landscape orientations using the
    /// sensor, but never shows it in portrait.
    /// </summary>
    [Activity(Label = "Tracker", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class StatsView : BaseOActivity, IRecyclerViewItemClickListener
    {
        /// <summary>
        /// Detail model of the workout row last opened. It stays null until WorkoutList_ItemClick
        /// loads one, and both header text handlers return early while it is null, so they act only
        /// once a workout is shown.
        /// </summary>
        WorkoutStatsModel model;
        ImageView imgEditCustomWorkoutName;
        RecyclerView workoutList;
        EditText txtHeader;
        string currentLogName;
        TextView txtDuration, txtStatHeaderDate, txtCal, txtHr, txtZone, txtComplete;
        RelativeLayout workoutLayout, summaryLayout, rootLayout;
        PlotView plotView, plotHr, plotCal, plotRate, plotStatsComplete, plotStatsZone;
        Button btnAvgHr, btnCal, btnRate;
        RadioGroup selectWorkout;
        StatsViewModel vm;
        Button btnStats, btnMsr, btnAchi, btnProgPic;
        TextView txtStatPoints, txtBonusText, txtBonusStatsPoints;
        WorkoutStatsListAdapter sadapter;
        AlertDialog.Builder errorDialog;
        int count;
        TextView txtAboveZone, txtBelowZone, txtStatsZoneText;
        Button btnLeaderboard;
        View btnDelete;
        /// <summary>
        /// Server id of the workout now shown in the detail panel, sent by rename and delete. It is
        /// set only after a detail load returns a model.
        /// </summary>
        int workoutId;
        /// <summary>
        /// List position of the row now opened, where 0 is the summary row. Rename updates the
        /// adapter row at this position and delete removes it, so it must match the highlighted
        /// row.
        /// </summary>
        int workoutPosition;
        public static bool calledStat;
        /// <summary>
        /// Last filter picked in the radio group, kept as the WorkoutType value cast to int so the
        /// delete flow can reload with the same filter. Until a radio button is checked it holds
        /// the int default.
        /// </summary>
        int currentCheck;
        TextView btnYear, btnThreeMonths, btnMonth;

        /// <summary>
        /// Being async void, this returns to Android at the first await, so the lifecycle goes on
        /// to OnResume and the handlers are attached while stats are still loading. The loading
        /// dialog covers that time, and the code after the await continues on the UI context, where
        /// the views are filled.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Without app initialisation the shared session state is missing, so the app restarts
            // and layout set-up is skipped.
            if (!((FenveTroApplication)Application).isAppInitialized && !((Activity)this).IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            // The layout must be set before any FindViewById call below, because those lookups
            // search the view tree that this call inflates.
            SetContentView(Resource.Layout.stats_new);
            analyticsService.LogScreen("Logs");
            CustomAdapter.SelectedMenu = 3;

            // Orange marks the selected tab's text and, on larger screens, the completion caption.
            Color orange = Color.ParseColor("#f1511a");

            btnStats = FindViewById<Button>(Resource.Id.btnStats);
            btnMsr = FindViewById<Button>(Resource.Id.btnMsr);
            btnAchi = FindViewById<Button>(Resource.Id.btnAchi);
            btnProgPic = FindViewById<Button>(Resource.Id.btnProgPic);
            btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);
            btnDelete = FindViewById(Resource.Id.btnDelete);
            btnYear = FindViewById<TextView>(Resource.Id.btnYear);
            btnThreeMonths = FindViewById<TextView>(Resource.Id.btnThreeMonths);
            btnMonth = FindViewById<TextView>(Resource.Id.btnMonth);

            // On screens other than the normal size class, the tab buttons get the custom font and
            // btnStats gets the selected_stats_button image above its text plus orange text. On
            // normal-size screens the same image becomes its background instead.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnStats.SetCompoundDrawablesWithIntrinsicBounds(null, AndroidX.Core.Content.ContextCompat.GetDrawable(this, Resource.Mipmap.selected_stats_button), null, null);
                btnStats.SetTextColor(orange);

            }
            else btnStats.SetBackgroundResource(Resource.Mipmap.selected_stats_button);

            Session.SetupStatsImages(this);
            workoutList = FindViewById<RecyclerView>(Resource.Id.workoutList);
            selectWorkout = FindViewById<RadioGroup>(Resource.Id.radioStatsOption);
            summaryLayout = FindViewById<RelativeLayout>(Resource.Id.summaryLayout);
            imgEditCustomWorkoutName = FindViewById<ImageView>(Resource.Id.imgEditCustomWorkoutName);

            // The activity's view model is cast once here, and every load, rename and delete on
            // this screen goes through this vm field.
            vm = (StatsViewModel)ViewModel;

            rootLayout = FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            // With no network the main layout and the filter radio group are hidden. The stats
            // request below still runs, and it shows the error dialog if it sets HasException.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                rootLayout.Visibility = selectWorkout.Visibility = ViewStates.Gone;
                summaryLayout.Visibility = ViewStates.Gone;
            }

            workoutLayout = FindViewById<RelativeLayout>(Resource.Id.workoutLayout);
            // The single-workout panel stays hidden until a row other than the summary row is
            // opened.
            workoutLayout.Visibility = ViewStates.Gone;

            TextView txtMemSinceText = FindViewById<TextView>(Resource.Id.txtMemSinceText);
            TextView txtMemSince = FindViewById<TextView>(Resource.Id.txtMemSince);
            TextView txtWorkText = FindViewById<TextView>(Resource.Id.txtWorkText);
            TextView txtWork = FindViewById<TextView>(Resource.Id.txtWork);
            TextView txtSumHrText = FindViewById<TextView>(Resource.Id.txtSumHrText);
            TextView txtSumHr = FindViewById<TextView>(Resource.Id.txtSumHr);
            TextView txtSumHeader = FindViewById<TextView>(Resource.Id.txtSumHeader);
            TextView txtDurationText = FindViewById<TextView>(Resource.Id.txtDurationText);
            txtDuration = FindViewById<TextView>(Resource.Id.txtDuration);
            TextView txtCalText = FindViewById<TextView>(Resource.Id.txtCalText);
            txtCal = FindViewById<TextView>(Resource.Id.txtCal);
            TextView txtHrText = FindViewById<TextView>(Resource.Id.txtHrText);
            txtHr = FindViewById<TextView>(Resource.Id.txtHr);
            txtHeader = FindViewById<EditText>(Resource.Id.txtHeader);
            txtStatHeaderDate = FindViewById<TextView>(Resource.Id.txtStatHeaderDate);
            TextView txtRated = FindViewById<TextView>(Resource.Id.txtRated);
            TextView txtCompleteText = FindViewById<TextView>(Resource.Id.txtCompleteText);

            txtAboveZone = FindViewById<TextView>(Resource.Id.txtAboveZone);
            txtBelowZone = FindViewById<TextView>(Resource.Id.txtBelowZone);
            txtZone = FindViewById<TextView>(Resource.Id.txtZone);
            txtComplete = FindViewById<TextView>(Resource.Id.txtComplete);
            plotStatsComplete = FindViewById<PlotView>(Resource.Id.plotStatsComplete);
            plotStatsZone = FindViewById<PlotView>(Resource.Id.plotStatsZone);
            txtStatsZoneText = FindViewById<TextView>(Resource.Id.txtStatsZoneText);

            TextView txtStatPointsText = FindViewById<TextView>(Resource.Id.txtStatPointsText);
            TextView txtBelowLegend = FindViewById<TextView>(Resource.Id.txtBelowLegend);
            TextView txtAboveLegend = FindViewById<TextView>(Resource.Id.txtAboveLegend);
            TextView txtInZoneLegend = FindViewById<TextView>(Resource.Id.txtInZoneLegend);
            txtStatPoints = FindViewById<TextView>(Resource.Id.txtStatPoints);
            txtBonusStatsPoints = FindViewById<TextView>(Resource.Id.txtBonusStatsPoints);
            txtBonusText = FindViewById<TextView>(Resource.Id.txtBonusText);
            
            txtRated.Text = GetString(Resource.String.TrainingDifficulty);
            txtDuration.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtDurationText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtCalText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtCal.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtHrText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtHr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtHeader.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStatHeaderDate.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtRated.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtSumHr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtSumHrText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtWork.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtWorkText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtMemSince.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtMemSinceText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtSumHeader.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtComplete.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtCompleteText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStatPointsText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStatPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtBonusStatsPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtBonusText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // FindViewById returns null when the inflated layout has no view with that id, so
            // these views are styled only when the current layout variant contains them.
            if (txtAboveLegend != null)
            {
                txtBelowLegend.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                txtAboveLegend.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                txtInZoneLegend.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            if (txtAboveZone != null)
            {
                txtAboveZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            if (txtBelowZone != null)
            {
                txtBelowZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            if (txtZone != null)
            {
                txtZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }
            if (txtStatsZoneText != null)
            {
                txtStatsZoneText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            }

            // Values are shown in blue. The header texts get their colour further down, according
            // to screen size.
            Color blue = Color.ParseColor("#2ba9e0");
            txtCal.SetTextColor(blue);
            txtHr.SetTextColor(blue);
            txtRated.SetTextColor(blue);
            txtDuration.SetTextColor(blue);
            txtMemSince.SetTextColor(blue);
            txtSumHr.SetTextColor(blue);
            txtWork.SetTextColor(blue);
            txtStatPoints.SetTextColor(blue);
            txtBonusStatsPoints.SetTextColor(blue);

            btnAvgHr = FindViewById<Button>(Resource.Id.btnAvgHr);
            btnCal = FindViewById<Button>(Resource.Id.btnCal);
            btnRate = FindViewById<Button>(Resource.Id.btnRate);
            plotView = FindViewById<PlotView>(Resource.Id.plotView);
            plotCal = FindViewById<PlotView>(Resource.Id.plotCal);
            plotHr = FindViewById<PlotView>(Resource.Id.plotHr);
            plotRate = FindViewById<PlotView>(Resource.Id.plotRate);
            
            // InSampleSize 4 decodes the background at a quarter of its width and height, which is
            // one sixteenth of the pixels, so the background takes less memory.
            BitmapFactory.Options opts2 = new BitmapFactory.Options
            {
                InSampleSize = 4
            };

            // Larger screens use the navBg image with blue headers. Normal-size screens use
            // header_Bg with white headers and switch the list adapter to its phone layout.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.navBg, opts2))
                using (Drawable dr = new BitmapDrawable(Resources, bitmap))
                {
                    rootLayout.Background = dr;
                }
                txtSumHeader.SetTextColor(blue);
                txtHeader.SetTextColor(blue);
                txtStatHeaderDate.SetTextColor(blue);
                txtCompleteText.SetTextColor(orange);
            }
            else
            {
                using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.header_Bg, opts2))
                using (Drawable dr = new BitmapDrawable(Resources, bitmap))
                {
                    rootLayout.Background = dr;
                }
                txtSumHeader.SetTextColor(Color.White);
                txtHeader.SetTextColor(Color.White);
                txtStatHeaderDate.SetTextColor(Color.White);
                // This static flag is set only on normal-size screens and never cleared here, so
                // it stays set for the adapter's lifetime in the process.
                WorkoutStatsListAdapter.IsPhoneLayout = true;
            }

            // Both panels are reset here: the summary is shown and the detail panel hidden, even
            // if the network check above hid the summary. rootLayout and the radio group keep the
            // visibility set by that check.
            summaryLayout.Visibility = ViewStates.Visible;
            workoutLayout.Visibility = ViewStates.Gone;
            // The loading dialog is dismissed on every path out of this method below, including
            // the version and error branches.
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await vm.GetStats();

            // Checked after the first load because that request can mark the app version as
            // unsupported.
            if (!SessionContext.IsAppVersionSupported)
            {
                // When the version is not supported, the user is logged out and the screen closes
                // before any list or chart is built.
                TriggerLogout();
                PopupHelper.DismissLoadingDialog(this);
                Finish();
                return;
            }

            // The recommend dialog replaces the loading dialog, and the method then goes on to
            // build the screen behind it.
            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.DismissLoadingDialog(this);
                PopupHelper.ShowRecommendVersionDialog(this);
            }


            // On a failed load the error dialog is shown and DisplayUI is skipped. The list and
            // trend charts stay empty until a refresh or a filter change loads again.
            if (vm.HasException)
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                errorDialog.SetTitle("Stats");
                errorDialog.SetMessage(GetString(Resource.String.generic_error));
                errorDialog.SetPositiveButton("Ok", delegate { });
                if (!IsFinishing) errorDialog.Show();
                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            // DisplayUI fills the list and trend charts from vm.Model, so it runs only after
            // GetStats has finished.
            DisplayUI();
            PopupHelper.DismissLoadingDialog(this);
        }

        /// <summary>
        /// Handlers are removed here and added again in OnResume, so each resume adds exactly one
        /// handler.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // In C#, removing a handler that was never added leaves the event as it was, so these
            // lines still run through when OnResume attached only some handlers.
            if (btnAvgHr != null)
            {
                btnAvgHr.Click -= btnAvgHr_Click;
                btnCal.Click -= btnCal_Click;
                btnRate.Click -= btnRate_Click;
            }
            selectWorkout.CheckedChange -= selectWorkout_CheckedChange;
            btnDelete.Click -= BtnDelete_Click;
            if (btnStats != null)
            {
                btnStats.Click -= btnStats_Click;
                btnMsr.Click -= btnMsr_Click;
                btnProgPic.Click -= btnProgPic_Click;
                btnAchi.Click -= btnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;
            }
            imgEditCustomWorkoutName.Click -= imgEditCustomWorkoutName_Click;
            btnDelete.FocusChange -= View_FocusChange;
            imgEditCustomWorkoutName.FocusChange -= View_FocusChange;
            txtHeader.EditorAction -= txtHeader_EditorAction;
            txtHeader.AfterTextChanged  -= txtHeader_AfterTextChanged;

            btnMonth.Click -= btnMonth_Click;
            btnThreeMonths.Click -= btnThreeMonths_Click;
            btnYear.Click -= btnYear_Click;

            // ErrorHandling.Refresh is a static event. Leaving this handler attached would let a
            // paused screen reload and redraw, so it is removed here and added back on resume.
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // The same version checks as in OnCreate run on every resume, so coming back to
                // this screen also logs out and closes it once the version is marked unsupported.
                if (!SessionContext.IsAppVersionSupported)
                {
                    TriggerLogout();
                    Finish();
                    return;
                }

                if (!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this);
                }

                // Handlers are attached only here, so a screen that never resumed has none.
                // OnPause removes this same set.
                if (btnAvgHr != null)
                {
                    btnAvgHr.Click += btnAvgHr_Click;
                    btnCal.Click += btnCal_Click;
                    btnRate.Click += btnRate_Click;
                }

                selectWorkout.CheckedChange += selectWorkout_CheckedChange;
                btnDelete.Click += BtnDelete_Click;
                btnDelete.FocusChange += View_FocusChange;
                imgEditCustomWorkoutName.Click += imgEditCustomWorkoutName_Click;
                imgEditCustomWorkoutName.FocusChange += View_FocusChange;

                txtHeader.EditorAction += txtHeader_EditorAction;
                txtHeader.AfterTextChanged += txtHeader_AfterTextChanged;
                btnMonth.Click += btnMonth_Click;
                btnThreeMonths.Click += btnThreeMonths_Click;
                btnYear.Click += btnYear_Click;

                if (btnStats != null)
                {
                    btnStats.Click += btnStats_Click;
                    btnMsr.Click += btnMsr_Click;
                    btnProgPic.Click += btnProgPic_Click;
                    btnAchi.Click += btnAchi_Click;
                    btnLeaderboard.Click += BtnLeaderboard_Click;
                }
                // Subscribing to the static refresh event lets another part of the app make this
                // screen reload its stats while it is in the foreground.
                ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This runs on every change to the text, including the restores of currentLogName done in
        /// code, so the header colour follows the current text. For example, a custom workout whose
        /// text fails IsValidCustomWorkoutName turns pink, and it turns white again once the text
        /// passes.
        /// </summary>
        private void txtHeader_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            if (model == null)
                return;

            EditText edit = sender as EditText;

            // Invalid names turn the header pink only for custom workouts. Other workouts cannot
            // be renamed, so they stay white.
            int colorId = model.IsCustomWorkout && !ValidationHelper.IsValidCustomWorkoutName(edit.Text) ? Resource.Color.pink : Resource.Color.white;
            txtHeader.SetTextColor(new Color(AndroidX.Core.Content.ContextCompat.GetColor(this, colorId)));
        }

        /// <summary>
        /// Only custom workouts react to the keyboard action. For other workouts the event keeps
        /// its default Handled value.
        /// </summary>
        private void txtHeader_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (model == null)
                return;
           
            if (!model.IsCustomWorkout)
                return;

            // Returning unhandled for other IME actions lets the system keep its default
            // behaviour.
            if (e.ActionId != ImeAction.Done)
            {
                e.Handled = false;
            }
            else
            {
                // Done on a valid name only asks for confirmation. The save itself starts from the
                // popup's Yes button.
                bool isValidCustomWorkoutName = ValidationHelper.IsValidCustomWorkoutName(txtHeader.Text);

                if (isValidCustomWorkoutName)
                    ShowUpdateCustomWorkoutNameConfirmPopUp();
                else
                {
                    // On an invalid name the header is locked and the keyboard hidden before the
                    // alert, so the user cannot keep typing behind it.
                    SetTxtHeaderEditable(false);
                    LayoutMethods.HideSoftInput(this,null);
                    PopupHelper.ShowAlertDialog(this,"", GetString(Resource.String.invalid_characters_detected),"OK",  null,"", null,"",null,-1);
                    // The typed text is put back to the saved name so an invalid name is never
                    // left in the header.
                    txtHeader.Text = currentLogName;
                }
            }
        }

        /// <summary>
        /// Enabled and cursor visibility are switched together, so a locked header neither takes
        /// edits nor shows a caret. Loading a workout and calling DisplayUI both lock it, and only
        /// the edit icon unlocks it.
        /// </summary>
        private void SetTxtHeaderEditable(bool isEditable)
        {
            txtHeader.Enabled = isEditable;
            txtHeader.SetCursorVisible(isEditable);
        }

        private void ShowUpdateCustomWorkoutNameConfirmPopUp()
        {
            // The popup uses the app's dialog theme. Yes locks the header and saves, while No puts
            // focus back on the header with the typed text kept so the user can edit it further.
            var alertDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
            alertDialog.SetMessage("Are you sure you want to change the workout name?");
            alertDialog.SetPositiveButton("Yes", delegate
            {
                SetTxtHeaderEditable(false);
                UpdateCustomWorkoutName();
            });
            alertDialog.SetNeutralButton("No", delegate { txtHeader.RequestFocus(); });
            alertDialog.Show();
        }

        /// <summary>
        /// Async void, so the Yes button does not wait for it. The header text read after the await
        /// is the one that was sent, because Yes locked the header before this call.
        /// </summary>
        private async void UpdateCustomWorkoutName()
        {
            //Don't update if workout Names are same.
            if (currentLogName.Equals(txtHeader.Text))
                return;

            PopupHelper.ShowLoadingDialog(this, "Loading");

            // The call runs on a worker thread, and the code after the await goes back to the UI
            // context to update the adapter and header.
            await Task.Run(() => vm.UpdateCustomWorkoutName(new UpdateCustomWorkoutNameModel(workoutId, txtHeader.Text)));

            // The list row and currentLogName change only on success, so the next same-name check
            // compares against the saved name. For example, renaming to "Leg Day" updates the row
            // at workoutPosition and sets currentLogName to "Leg Day".
            if (!vm.HasException)
            {
                sadapter.UptateCustomWorkoutName(workoutPosition, txtHeader.Text);
                currentLogName = txtHeader.Text;
            }
            else
            {
                // On failure the header goes back to the last saved name before the error dialog
                // opens, so the list and the header still agree.
                txtHeader.Text = currentLogName;
                errorDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                errorDialog.SetTitle("Stats");
                errorDialog.SetMessage(GetString(Resource.String.UpdateCustomWorkoutName_Error));
                errorDialog.SetPositiveButton("Ok", delegate { });
                if (!IsFinishing) errorDialog.Show();
            }

            PopupHelper.DismissLoadingDialog(this);
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The diamond bitmaps are shared on Session, so they are disposed and set to null
            // together. The one null check on Diamond1Large stands for all ten.
            if (Session.Diamond1Large != null)
            {
                Session.Diamond1Large.Dispose();
                Session.Diamond2Large.Dispose();
                Session.Diamond3Large.Dispose();
                Session.Diamond4Large.Dispose();
                Session.Diamond5Large.Dispose();
                Session.Diamond1Small.Dispose();
                Session.Diamond2Small.Dispose();
                Session.Diamond3Small.Dispose();
                Session.Diamond4Small.Dispose();
                Session.Diamond5Small.Dispose();
                Session.Diamond1Large = null;
                Session.Diamond2Large = null;
                Session.Diamond3Large = null;
                Session.Diamond4Large = null;
                Session.Diamond5Large = null;
                Session.Diamond1Small = null;
                Session.Diamond2Small = null;
                Session.Diamond3Small = null;
                Session.Diamond4Small = null;
                Session.Diamond5Small = null;
            }

            // The static selection is reset so the next instance of this screen opens on the
            // summary row.
            WorkoutStatsListAdapter.SelectedItem = 0;
        }

        /// <summary>
        /// Each tab button runs its navigation command and then finishes this activity, so this
        /// screen does not stay on the back stack behind the new one.
        /// </summary>
        private void btnAchi_Click(object sender, EventArgs e)
        {
            vm.ShowScorecard.Execute(null);
            Finish();
        }

        private void btnMsr_Click(object sender, EventArgs e)
        {
            vm.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void btnStats_Click(object sender, EventArgs e)
        {
            vm.ShowStatsCommand.Execute(null);
            Finish();
        }

        private void btnProgPic_Click(object sender, EventArgs e)
        {
            vm.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Runs when ErrorHandling raises Refresh. It repeats the OnCreate load path: load, show
        /// the error dialog on failure, and otherwise rebuild with DisplayUI. Like OnCreate, it
        /// calls GetStats without an argument, while the delete flow passes currentCheck.
        /// </summary>
        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await vm.GetStats();

            if (vm.HasException)
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                errorDialog.SetTitle("Stats");
                errorDialog.SetMessage(GetString(Resource.String.generic_error));
                errorDialog.SetPositiveButton("Ok", delegate { });
                if (!IsFinishing) errorDialog.Show();
                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            DisplayUI();
            PopupHelper.DismissLoadingDialog(this);
        }

        private void BtnLeaderboard_Click(object sender, EventArgs e)
        {
            vm.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Reloads the list for the newly checked radio button. It logs the screen name for that
        /// filter, loads with the filter and rebuilds through DisplayUI, which also moves the list
        /// selection back to the summary row.
        /// </summary>
        private async void selectWorkout_CheckedChange(object sender, CheckedChangeEventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // This local hides the model field. It is the same view model as vm, which is why the
            // exception check below reads vm.
            StatsViewModel model = (StatsViewModel)this.ViewModel;
            RadioButton selected = FindViewById<RadioButton>(e.CheckedId);
            int filter;
            // The filter is chosen from the radio button's text, so label changes or translations
            // decide which filter is used.
            if (selected.Text.Contains("ALL"))
            {
                analyticsService.LogScreen("Logs");
                filter = currentCheck = (int)WorkoutType.All;
            }
            else if (selected.Text.Contains("DDP"))
            {
                // Contains is case-sensitive and the tests run in order, so a label holding both
                // "ALL" and "DDP" picks All, and a label holding neither falls through to the
                // custom filter.
                analyticsService.LogScreen("LogsDDPWorkoutScreen");
                filter = currentCheck = (int)WorkoutType.FenveTroWorkout;
            }
            else
            {
                analyticsService.LogScreen("LogsCustomWorkoutScreen");
                filter = currentCheck = (int)WorkoutType.CustomWorkout;
            }

            await model.GetStats(filter);

            if (vm.HasException)
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                errorDialog.SetTitle("Stats");
                errorDialog.SetMessage(GetString(Resource.String.generic_error));
                errorDialog.SetPositiveButton("Ok", delegate { });
                if (!IsFinishing) errorDialog.Show();
                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            DisplayUI();
            PopupHelper.DismissLoadingDialog(this);
        }

        /// <summary>
        /// Unlocks the header for a new name and opens the keyboard on it. The AfterTextChanged and
        /// EditorAction handlers then check what is typed.
        /// </summary>
        private void imgEditCustomWorkoutName_Click(object sender, EventArgs e)
        {
            txtHeader.Focusable = true;
            SetTxtHeaderEditable(true);
            // The header is cleared so the user types a new name. If it is left empty, the "No"
            // path and an invalid entry bring back currentLogName.
            txtHeader.Text = "";
            LayoutMethods.ShowSoftInput(this, txtHeader);
        }
        /// <summary>
        /// Shared focus handler for the delete button and the edit icon. Gaining focus gives a
        /// light grey background at alpha 150 of 255, and losing focus sets the generic_darkBlue
        /// resource as the background.
        /// </summary>
        private void View_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            View btn = sender as View;
            if (btn.IsFocused)
            {
                btn.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
                btn.Background.Alpha = 150;
            }
            else btn.SetBackgroundResource(Resource.Color.generic_darkBlue);
        }

        /// <summary>
        /// Each range button changes the x range of the three weekly trend charts (calories, heart
        /// rate, ratings) and underlines itself. The single-workout chart in plotView is left as it
        /// is.
        /// </summary>
        private void btnYear_Click(object sender, EventArgs e)
        {
            UpdatePlotScope(plotCal.Model, GraphType.Yearly);
            UpdatePlotScope(plotHr.Model, GraphType.Yearly);
            UpdatePlotScope(plotRate.Model, GraphType.Yearly);
            UnderlineButton(GraphType.Yearly);
        }

        private void btnThreeMonths_Click(object sender, EventArgs e)
        {
            UpdatePlotScope(plotCal.Model, GraphType.Quarterly);
            UpdatePlotScope(plotHr.Model, GraphType.Quarterly);
            UpdatePlotScope(plotRate.Model, GraphType.Quarterly);
            UnderlineButton(GraphType.Quarterly);
        }

        private void btnMonth_Click(object sender, EventArgs e)
        {
            UpdatePlotScope(plotCal.Model, GraphType.Monthly);
            UpdatePlotScope(plotHr.Model, GraphType.Monthly);
            UpdatePlotScope(plotRate.Model, GraphType.Monthly);
            UnderlineButton(GraphType.Monthly);
        }

        /// <summary>
        /// Underlines the button for the chosen range and clears the underline on the other two.
        /// The bitwise set and clear on PaintFlags keeps the button's other paint flags. Any other
        /// GraphType leaves all three buttons unchanged.
        /// </summary>
        private void UnderlineButton(GraphType graphType)
        {
            switch (graphType)
            {
                case GraphType.Yearly:
                    btnYear.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
                    btnMonth.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
                    btnThreeMonths.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
                    break;
                case GraphType.Monthly:
                    btnMonth.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
                    btnYear.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
                    btnThreeMonths.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
                    break;
                case GraphType.Quarterly:
                    btnThreeMonths.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
                    btnMonth.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
                    btnYear.PaintFlags &= ~global::Android.Graphics.PaintFlags.UnderlineText;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows only the ratings chart. Invisible, unlike Gone, keeps each hidden chart's layout
        /// space, so switching charts does not move the rest of the layout.
        /// </summary>
        void btnRate_Click(object sender, EventArgs e)
        {
            plotCal.Visibility = ViewStates.Invisible;
            plotHr.Visibility = ViewStates.Invisible;
            plotRate.Visibility = ViewStates.Visible;
        }

        void btnCal_Click(object sender, EventArgs e)
        {
            plotCal.Visibility = ViewStates.Visible;
            plotHr.Visibility = ViewStates.Invisible;
            plotRate.Visibility = ViewStates.Invisible;
        }

        void btnAvgHr_Click(object sender, EventArgs e)
        {
            plotCal.Visibility = ViewStates.Invisible;
            plotHr.Visibility = ViewStates.Visible;
            plotRate.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Asks before deleting the opened workout. On Yes it deletes on the server, removes the
        /// row, reloads with the current filter, rebuilds through DisplayUI and opens the row at
        /// the position RemoveItem returned. Either failure shows a toast and stops, leaving the
        /// list as it was at that point.
        /// </summary>
        void BtnDelete_Click(object sender, EventArgs e)
        {
            // The id logged comes from vm.WorkoutModel, the model of the opened workout. The
            // null-conditional chain passes null when no workout is loaded.
            analyticsService.LogClick(TrackingNames.DeleteWorkoutStatsButton, vm?.WorkoutModel?.Id.ToString());
            var alertDialog = new AlertDialog.Builder(this);
            // newPosition is captured by the Yes handler, which sets it from RemoveItem and later
            // selects that row.
            int newPosition = 0;
            alertDialog.SetTitle(GetString(Resource.String.GenericYesNoPopupTitle));
            alertDialog.SetMessage(GetString(Resource.String.workout_delete_popup_message));
            // The dialog cannot be dismissed with back or a tap outside it, so the user has to
            // pick Yes or No.
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton("Yes", async delegate
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                // The delete request runs on a worker thread, and its result is checked only after
                // the await returns here.
                await Task.Run(() => vm.DeleteWorkoutLog(workoutId));

                if (vm.HasException)
                {
                    // The server's message is shown when it has one, or the generic error when it
                    // is empty. It is then cleared so a later failure does not show this message
                    // again.
                    RunOnUiThread(() => Toast.MakeText(this, vm.ErrorResponse == "" ? GetString(Resource.String.generic_error) : vm.ErrorResponse, ToastLength.Short).Show());
                    PopupHelper.DismissLoadingDialog(this);
                    vm.ErrorResponse = "";
                    return;
                }

                // The row is removed only after the server delete succeeds. The position it
                // returns is selected after the reload below.
                newPosition = sadapter.RemoveItem(workoutPosition);

                // The reload uses the last radio filter so the list keeps the same filter after a
                // delete.
                await vm.GetStats(currentCheck);

                if (vm.HasException)
                {
                    RunOnUiThread(() => Toast.MakeText(this, vm.ErrorResponse == "" ? GetString(Resource.String.generic_error) : vm.ErrorResponse, ToastLength.Short).Show());
                    PopupHelper.DismissLoadingDialog(this);
                    vm.ErrorResponse = "";
                    return;
                }

                DisplayUI();
                // SelectedItem is set after DisplayUI because DisplayUI resets it to 0.
                WorkoutStatsListAdapter.SelectedItem = workoutPosition = newPosition;
                WorkoutList_ItemClick(workoutPosition);
            });

            // No disposes the builder, and the button closes the dialog with nothing changed.
            alertDialog.SetNegativeButton("No", delegate{
                alertDialog.Dispose();
            });
            
            if (!IsFinishing) alertDialog.Show();
        }

        /// <summary>
        /// Opens one list row. It is reached through OnItemClick on a tap, and from the delete flow
        /// after a reload. The summary row only switches panels; any other row loads that workout
        /// through vm.WorkoutStats and fills the detail panel, both pies and the heart-rate chart.
        /// </summary>
        async void WorkoutList_ItemClick(int position)
        {
            // The adapter's static SelectedItem and this screen's workoutPosition are set
            // together, so the highlighted row and the row targeted by rename or delete stay the
            // same.
            workoutPosition = WorkoutStatsListAdapter.SelectedItem = position;

            // An item id of 0 marks the summary row and not a logged session: the summary panel is
            // shown and no workout stats are requested.
            if ((int)sadapter.GetItemId(position) == 0)
            {
                summaryLayout.Visibility = ViewStates.Visible;
                workoutLayout.Visibility = ViewStates.Gone;
                sadapter.NotifyDataSetChanged();
                // This dismiss closes a loading dialog left open by a caller, for example the
                // delete flow when the row it selects is the summary row.
                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            // The row's GetItemId is passed as the workout id to load. The same id test above is
            // what told the summary row apart.
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await vm.WorkoutStats((int)sadapter.GetItemId(position));

            if (vm.HasException)
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                errorDialog.SetTitle("Stats");
                errorDialog.SetMessage(GetString(Resource.String.generic_error));
                errorDialog.SetPositiveButton("Ok", delegate { });
                if (!IsFinishing) errorDialog.Show();
                PopupHelper.DismissLoadingDialog(this);
                return;

            }

            // The click is logged only after the detail load succeeds, with the workout name when
            // the model is present.
            analyticsService.LogClick(TrackingNames.IndividualWorkoutSummaryClicked, vm.WorkoutModel?.Name);

            model = vm.WorkoutModel;

            // A missing model ends the method here, with the panels left as they were.
            if (model == null) { PopupHelper.DismissLoadingDialog(this); return; }
            workoutId = model.Id;

            if(vm.WorkoutModel != null)
            {
                if (txtStatPoints != null)
                    txtStatPoints.Text = vm.WorkoutModel.Points.ToString();
                if (txtBonusStatsPoints != null)
                    txtBonusStatsPoints.Text = vm.WorkoutModel.BonusPoints.ToString();
            }

            // Both pies are emptied before new models are built below. The null check on the
            // completion plot also guards the zone plot.
            if (plotStatsComplete != null)
            {
                plotStatsComplete.Model?.Series.Clear();
                plotStatsZone.Model?.Series.Clear();
            }


            // The edit icon shows only for custom workouts. Invisible keeps its space, so the
            // header does not shift.
            imgEditCustomWorkoutName.Visibility = model.IsCustomWorkout ? ViewStates.Visible : ViewStates.Invisible;

            if (summaryLayout != null) summaryLayout.Visibility = ViewStates.Gone;
            if (workoutLayout != null) workoutLayout.Visibility = ViewStates.Visible;
            // Joining with "" turns the value into text. If the value is a null nullable, the
            // result is an empty string.
            if (txtCal != null)txtCal.Text = "" + model.CaloriesBurned;
            if (txtDuration != null)txtDuration.Text = "" + model.FormatDuration(model.Duration);
            if (txtHeader != null)
            {
                SetTxtHeaderEditable(false);
                // currentLogName keeps the name last loaded or last saved. Rename uses it to skip
                // saves that change nothing and to restore the header after a failure or an
                // invalid name.
                txtHeader.Text = currentLogName = model.Name;
                // The date goes into a separate view after the name, with a leading dash.
                txtStatHeaderDate.Text = " - " + model.FormattedCompletedOn;
            }
            if (txtHr != null)txtHr.Text = "" + model.AvgHeartRate + " bpm";
            // Only normal-size screens get the zone texts here, and a null percentage shows as 0.
            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                if (model.PercentInZone != null) txtZone.Text = "" + model.PercentInZone + "%";
                else txtZone.Text = "0%";
                if (model.AboveZone != null) txtAboveZone.Text = "" + model.AboveZone + " %";
                else txtAboveZone.Text = "0 %";
                if (model.BelowZone != null) txtBelowZone.Text = "" + model.BelowZone + " %";
                else txtBelowZone.Text = "0 %";
            }

            if (model.PercentCompleted != null) txtComplete.Text = "" + model.PercentCompleted + "%";
            else txtComplete.Text = "0%";

            // This runs after the text set above, so a missing average heart rate shows "--" and
            // not " bpm".
            if (model.AvgHeartRate == null)
                txtHr.Text = "--";

            if (plotStatsZone != null)
            {
                SetPieZone(model.PercentInZone, model.AboveZone, model.BelowZone);
            }

            if (plotStatsComplete != null)
            {
                // The completion ring is a pie with two slices: the completed share in green,
                // exploded outward, and the rest in dark grey. For example, 70 gives slices of 70
                // and 30.
                PieSeries completedSeries = new PieSeries();
                int? percent = model.PercentCompleted;
                // A null completion is drawn as 0%, which gives a full grey ring.
                if (model.PercentCompleted == null)
                {
                    percent = 0;
                    txtComplete.Text = "0%";
                }
                completedSeries
                    .Slices
                    .Add(new PieSlice("", percent.Value)
                    {
                        Fill = OxyColor.Parse("#0c5a09"),
                        IsExploded = true
                    });
                completedSeries.LabelField = "";
                completedSeries.OutsideLabelFormat = "";
                completedSeries.TickHorizontalLength = 0.0;
                completedSeries.TickRadialLength = 0.0;
                completedSeries
                    .Slices
                    .Add(new PieSlice("", (100 - percent).Value)
                    {
                        Fill = OxyColors.DarkGray
                    });
                // StartAngle 270 with a full 360 span starts the completed slice at the top of the
                // ring.
                completedSeries.StartAngle = 270;
                completedSeries.AngleSpan = 360;
                completedSeries.Stroke = OxyColors.Transparent;
                completedSeries.ExplodedDistance = 0.1;

                PlotModel completedModel = new PlotModel();
                completedModel.Series.Add(completedSeries);
                completedModel.Background = OxyColors.Transparent;

                plotStatsComplete.Model = completedModel;
            }

            // One point per heart-rate sample, or one per minute for longer sessions. The x value
            // comes from model.CalculateDurationForHeartRate and the y value is in bpm.
            LineSeries normalPointsSeries = new LineSeries();
            // This stays 5 when there are no details, which gives the empty chart the 5-minute
            // tick layout and not the short-workout one.
            int duration = 5;
            // With no details the series stays empty, and setPlotModel then gives the x axis its
            // fixed empty range.
            if (model != null &&  model.WorkoutDetails != null && model.WorkoutDetails.Count > 0)
            {
                var orderedEnumerable = model.WorkoutDetails.OrderBy(x => x.Time).ToList();
                // TimeSpan.Minutes is only the minutes part, not the total, so a span of 1 h 10
                // min yields 10 and a span over an hour can fall back to the per-sample branch.
                // With one sample, First and Last match and the result is 0.
                duration = (orderedEnumerable.Last().Time - orderedEnumerable.First().Time).Minutes;

                // Past five minutes, samples are averaged per clock minute so the chart gets one
                // point per minute. For example, samples at 10:03:05 and 10:03:40 with 120 and 130
                // bpm become one point of 125 at the first sample's time.
                if (duration > 5)
                {
                    // Groups are keyed on the clock hour and minute, so each group holds the
                    // samples of one clock minute. The list is already sorted, so First() in each
                    // group is its earliest sample.
                    var avgGroup = (from data in orderedEnumerable
                                    group data by new { data.Time.Minute, data.Time.Hour } into @group 
                            select new { Time = @group.First().Time, AverageValue = @group.Average(data => data.HeartRate) }).ToList();


                    foreach (var avgData in avgGroup)
                    {
                        // Each averaged point is placed at the time of the earliest sample in its
                        // minute.
                        normalPointsSeries.Points.Add(new DataPoint((float)model.CalculateDurationForHeartRate(avgData.Time), avgData.AverageValue));
                    }
                }
                else
                {
                    // Short sessions plot every sample in time order.
                    foreach (WorkoutStatsDetailModel obj in orderedEnumerable)
                    {
                        normalPointsSeries.Points.Add(new DataPoint((float)model.CalculateDurationForHeartRate(obj.Time), obj.HeartRate));
                    }
                }
              
            }

            // duration + 1 goes into setPlotModel, so a five-minute span (6) already takes the
            // 5-minute tick step and open maximum, while 0 to 3 minutes (1 to 4) gets 1-minute
            // steps capped at 3.
            plotView.Model = setPlotModel(normalPointsSeries, 1, false, "(bpm)", duration + 1, GraphType.Monthly);
            // SetMarkerTypes runs after setPlotModel, so its null interpolation replaces the
            // spline set there and the line is drawn straight between points. Markers on this
            // chart are size 2.
            SetMarkerTypes(normalPointsSeries, false, 2, MarkerType.Circle, OxyColors.White, OxyColors.SkyBlue);
            PopupHelper.DismissLoadingDialog(this);
            // Redraws the rows so the highlight moves to the newly selected row.
            sadapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Rebuilds the list and the weekly trend charts from vm.Model after each successful list
        /// load. The part before the first await runs at once and resets the header lock, the range
        /// underline and the adapter selection; the rest runs later. Callers that set SelectedItem
        /// right after calling this depend on that order.
        /// </summary>
        private async void DisplayUI()
        {
            SetTxtHeaderEditable(false);
            // The trend charts are rebuilt below with the monthly range, so the month button is
            // underlined to match.
            UnderlineButton(GraphType.Monthly);
            // WorkoutId is set to 0 just above the check below, so the block that preselects a
            // workout never runs from this method.
            vm.WorkoutId = 0;
            WorkoutStatsListAdapter.SelectedItem = 0;

            // vm.Model is read into a local before any await, and the UI block below uses that
            // reference.
            StatsModel model = vm.Model;

            if (vm.WorkoutId != 0) 
            {
                await vm.WorkoutStats(vm.WorkoutId);

                WorkoutStatsModel workModel = vm.WorkoutModel;
                count = 0;

                if (vm.WorkoutModel != null )
                {
                    if(txtStatPoints != null)
                        txtStatPoints.Text = vm.WorkoutModel.Points.ToString();
                    if (txtBonusStatsPoints != null)
                        txtBonusStatsPoints.Text = vm.WorkoutModel.BonusPoints.ToString();
                }
                if(plotStatsComplete != null)
                {
                    plotStatsComplete.Model?.Series.Clear();
                    plotStatsZone.Model?.Series.Clear();
                }
                if (vm.Model != null && vm.Model.WorkoutEntries != null && vm.Model.WorkoutEntries.Count > 0)
                {
                    foreach (WorkoutEntryModel workoutEntryModel in vm.Model.WorkoutEntries)
                    {
                        // count starts at 1 for the first entry, which fits an adapter whose
                        // position 0 is the summary row, so entry n is at list position n.
                        count++;
                        if (workoutEntryModel.Id == vm.WorkoutId)
                        {
                            WorkoutStatsListAdapter.SelectedItem = workoutPosition = count;
                            break;
                        }
                    }
                }

                if (workModel != null)
                {
                    workoutId = workModel.Id;

                    summaryLayout.Visibility = ViewStates.Gone;
                    workoutLayout.Visibility = ViewStates.Visible;
                    imgEditCustomWorkoutName.Visibility = workModel.IsCustomWorkout ? ViewStates.Visible : ViewStates.Invisible;
                    txtCal.Text = "" + workModel.CaloriesBurned;
                    txtDuration.Text = workModel.FormatDuration(workModel.Duration);
                    txtHeader.Text = currentLogName = workModel.Name;
                    txtStatHeaderDate.Text = " - " + workModel.FormattedCompletedOn;
                    txtHr.Text = "" + workModel.AvgHeartRate + " bpm";
                    txtBonusStatsPoints.Text = workModel.BonusPoints.ToString();
                    if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeNormal)
                    {
                        if (workModel.PercentInZone != null) txtZone.Text = "" + workModel.PercentInZone + " %";
                        else txtZone.Text = "0 %";
                        if (workModel.AboveZone != null) txtAboveZone.Text = "" + workModel.AboveZone + " %";
                        else txtAboveZone.Text = "0 %";
                        if (workModel.BelowZone != null) txtBelowZone.Text = "" + workModel.BelowZone + " %";
                        else txtBelowZone.Text = "0 %";
                    }


                    if (plotStatsZone != null)
                    {
                        SetPieZone(workModel.PercentInZone, workModel.AboveZone, workModel.BelowZone);
                    }

                    if (workModel.PercentCompleted != null)
                    {
                        if (plotStatsComplete != null)
                        {
                            PieSeries completedSeries = new PieSeries();
                            int? percent = workModel.PercentCompleted;
                            completedSeries
                                .Slices
                                .Add(new PieSlice("", percent.Value)
                                {
                                    Fill = OxyColor.Parse("#0c5a09"),
                                    IsExploded = true
                                });
                            completedSeries.LabelField = "";
                            completedSeries.OutsideLabelFormat = "";
                            completedSeries.TickHorizontalLength = 0.0;
                            completedSeries.TickRadialLength = 0.0;
                            completedSeries
                                .Slices
                                .Add(new PieSlice("", (100 - percent).Value)
                                {
                                    Fill = OxyColors.DarkGray
                                });
                            completedSeries.StartAngle = 270;
                            completedSeries.AngleSpan = 360;
                            completedSeries.Stroke = OxyColors.Transparent;
                            completedSeries.ExplodedDistance = 0.1;

                            PlotModel completedModel = new PlotModel();
                            completedModel.Series.Add(completedSeries);
                            completedModel.Background = OxyColors.Transparent;

                            plotStatsComplete.Model = completedModel;
                        }

                        txtComplete.Text = "" + workModel.PercentCompleted + " %";
                    }
                    else
                    {
                        txtComplete.Text = "0 %";
                    }
                    var normalPointsSeries = new LineSeries();

                    System.Collections.Generic.List<WorkoutStatsDetailModel> orderedEnumerable = workModel.WorkoutDetails.OrderBy(x => x.Time).ToList();

                    foreach (WorkoutStatsDetailModel obj in orderedEnumerable)
                    {
                        normalPointsSeries.Points.Add(new DataPoint((float)workModel.CalculateDurationForHeartRate(obj.Time), obj.HeartRate));
                    }
                    plotView.Model = setPlotModel(normalPointsSeries, 1, false, "(bpm)", 5, GraphType.Monthly);
                    SetMarkerTypes(normalPointsSeries, false, 4, MarkerType.Circle, OxyColors.White, OxyColors.SkyBlue);
                }
            }

            // Finish only marks the activity to close. This method still goes on to post the list
            // and chart update below.
            if (SessionContext.HasExpectationFailed)
            {
                await vm.Logout();
                SecurityContext.Clear();
                Finish();
            }

            // What follows touches views and the adapter. It is posted to the UI thread because
            // the awaits above may resume elsewhere.
            RunOnUiThread(() =>
            {
                if (vm.HasException)
                {
                    errorDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                    errorDialog.SetTitle("Stats");
                    errorDialog.SetMessage(GetString(Resource.String.generic_error));
                    errorDialog.SetPositiveButton("Ok", delegate { });
                    if (!IsFinishing) errorDialog.Show();
                }

                // A null model builds neither the list nor the charts. A model with no entry list
                // shows the no_log_info dialog in place of a list.
                if (model != null)
                {
                    if (model.WorkoutEntries != null)
                    {
                        // The adapter is made once, and later loads (filter change, refresh,
                        // delete) only swap its list. That keeps the click listener and the layout
                        // manager attached.
                        if (sadapter == null)
                        {
                            sadapter = new WorkoutStatsListAdapter(this, model.WorkoutEntries.ToList(), workoutList);
                            workoutList.SetAdapter(sadapter);
                            // LinearLayoutManager lays the rows out as one vertical list.
                            workoutList.SetLayoutManager(new LinearLayoutManager(this));
                            sadapter.SetRecyclerViewItemClickListener(this);
                        }
                        else
                        {
                            // UpdateList gives the adapter the new entries, and
                            // NotifyDataSetChanged redraws every row, including the selection this
                            // method reset to 0.
                            sadapter.UpdateList(model.WorkoutEntries.ToList());
                            sadapter.NotifyDataSetChanged();
                        }
                    }
                    else
                    {
                        var alertDialog = new AlertDialog.Builder(this, Resource.Style.DDPDialogTheme);
                        alertDialog.SetTitle("Logs");
                        alertDialog.SetMessage(GetString(Resource.String.no_log_info));
                        alertDialog.SetPositiveButton("OK",  delegate { });
                        if (!IsFinishing) alertDialog.Show();
                    }
                }

                // Fresh series go into new PlotModels on each call, so a range picked before the
                // reload is replaced by the monthly one.
                LineSeries calPointsSeries = new LineSeries();
                LineSeries ratePointsSeries = new LineSeries();
                LineSeries hrPointsSeries = new LineSeries();

                if(model != null)
                {
                    // Only WeeklyCaloriesBurned is null-checked, yet the heart-rate and ratings
                    // loops below are inside the same check, so all three weekly lists are read
                    // together.
                    if (model.WorkoutAllStats.WeeklyCaloriesBurned != null)
                    {
                        // Each point's x is the account's CreatedOn plus seven days for each week
                        // number parsed from obj.Week. For example, Week "3" lands 21 days after
                        // CreatedOn, with obj.Data as its y value. double.Parse throws if Week is
                        // not a number.
                        foreach (WeeklyDataModel obj in model.WorkoutAllStats.WeeklyCaloriesBurned)
                        {
                            // Weeks without data (0 or less) are skipped, so the line joins the
                            // weeks that have data and does not drop to zero.
                            if(obj.Data > 0)
                            calPointsSeries.Points.Add(
                                new DataPoint(DateTimeAxis.ToDouble(SecurityContext.CreatedOn.AddDays((double.Parse(obj.Week)) * 7)), obj.Data));
                        }

                        // Heart-rate and rating weeks use the same CreatedOn-based dates, so the
                        // three charts line up by week.
                        foreach (WeeklyDataModel obj in model.WorkoutAllStats.WeeklyAvgHeartRate)
                        {
                            if(obj.Data > 0)
                            hrPointsSeries.Points.Add(
                                new DataPoint(DateTimeAxis.ToDouble(SecurityContext.CreatedOn.AddDays(double.Parse(obj.Week) * 7)), obj.Data));
                        }

                        foreach (WeeklyDataModel obj in model.WorkoutAllStats.WeeklyRatings)
                        {
                            if (obj.Data > 0)
                            ratePointsSeries.Points.Add(
                                new DataPoint(DateTimeAxis.ToDouble(SecurityContext.CreatedOn.AddDays(double.Parse(obj.Week) * 7)), obj.Data));
                        }
                    }

                    // The type argument picks the y axis: 1 is heart rate with zone bands, 2 is a
                    // 1 to 5 rating scale, and 3 is calories from zero.
                    plotCal.Model = setPlotModel(calPointsSeries, 3, true, "(cal)", 5, GraphType.Monthly);
                    plotHr.Model = setPlotModel(hrPointsSeries, 1, true, "(bpm)", 5, GraphType.Monthly);
                    plotRate.Model = setPlotModel(ratePointsSeries, 2, true, "", 5, GraphType.Monthly);

                    // Each trend chart keeps straight lines with size-4 markers and is told apart
                    // by marker outline colour: sky blue for calories, green for heart rate,
                    // orange for ratings.
                    SetMarkerTypes(calPointsSeries, false, 4, MarkerType.Circle, OxyColors.White, OxyColors.SkyBlue);
                    SetMarkerTypes(hrPointsSeries, false, 4, MarkerType.Circle, OxyColors.White, OxyColors.Green);
                    SetMarkerTypes(ratePointsSeries, false, 4, MarkerType.Circle, OxyColors.White, OxyColors.Orange);

                }
                

              
            });
        }

        //Sets the Pie Zone Graph values for the Charts.
        private void SetPieZone(int? percentInZone, int? aboveZone, int? belowZone)
        {
            // A zone pie with in-zone, below and above slices. Null percentages count as 0.
            PieSeries _completedSeries = new PieSeries
            {
                InnerDiameter = 0.0,
                ExplodedDistance = 0.1,
                Stroke = OxyColor.Parse("#252525"),
                StrokeThickness = 2.0,
                AngleSpan = 360,
                StartAngle = 270,
                Font = "DCCAsh.otf",
                FontSize = 18,
                InsideLabelPosition = 0.60,
                InsideLabelColor = OxyColors.White,
                TextColor = OxyColors.Transparent
            };

            // Null inputs become 0 here, so the 100 and 0 checks below compare real numbers.
            if (percentInZone == null)
                percentInZone = 0;

            if (aboveZone == null)
                aboveZone = 0;

            if (belowZone == null)
                belowZone = 0;

            _completedSeries.LabelField = "";
            _completedSeries.OutsideLabelFormat = "";

            _completedSeries.TickHorizontalLength = 0.0;
            _completedSeries.TickRadialLength = 0.0;
            
            // Each slice is labelled with its own percentage, drawn inside the slice in white at
            // 0.60 of the radius.
            PieSlice normalSlice = new PieSlice(percentInZone + "%", percentInZone.Value)
            {
                IsExploded = true,
                Fill = OxyColor.Parse("#2C8A16")
            };

            PieSlice belowSlice = new PieSlice(belowZone + "%", belowZone.Value)
            {
                IsExploded = false,
                Fill = OxyColor.Parse("#50A7E0")
            };

            PieSlice aboveSlice = new PieSlice(aboveZone +"%", aboveZone.Value)
            {
                IsExploded = false,
                Fill = OxyColor.Parse("#9F0216")
            };

            // Slices go in the order in-zone, below, above, starting at 270 degrees, and their
            // angles follow each value's share of the sum. For example, 60, 10 and 30 give green
            // 60%, blue 10% and red 30%, with only green exploded. With 60, 0 and 40, the blue
            // slice is removed below.
            _completedSeries.Slices.Add(normalSlice);
            _completedSeries.Slices.Add(belowSlice);
            _completedSeries.Slices.Add(aboveSlice);

            // When one zone is 100%, outlines, explosion and offset labels are turned off, so one
            // full disc with a centred label is drawn.
            if (percentInZone == 100 || aboveZone == 100 || belowZone == 100)
            {
                _completedSeries.StrokeThickness = 0;
                _completedSeries.InsideLabelPosition = 0;
                _completedSeries.FontSize = 18;
                _completedSeries.Stroke = OxyColors.Transparent;

                if (belowZone == 100)
                    belowSlice.IsExploded = false;

                if (aboveZone == 100)
                    aboveSlice.IsExploded = false;

                if (percentInZone == 100)
                    normalSlice.IsExploded = false;
            }

            // Zero slices are removed so that no empty wedges or "0%" labels are drawn.
            if (percentInZone == 0 || aboveZone == 0 || belowZone == 0)
            {
                if (percentInZone == 0)
                    _completedSeries.Slices.Remove(normalSlice);

                if (aboveZone == 0)
                    _completedSeries.Slices.Remove(aboveSlice);

                if (belowZone == 0)
                    _completedSeries.Slices.Remove(belowSlice);
            }

            // When all three are zero, nothing would be left to draw, so one grey 100-weight slice
            // labelled "0%" fills the pie.
            if (percentInZone == 0 && aboveZone == 0 && belowZone == 0)
            {
                _completedSeries.StrokeThickness = 0;
                _completedSeries.InsideLabelPosition = 0;
                _completedSeries.FontSize = 18;
                _completedSeries.Stroke = OxyColors.Transparent;
                _completedSeries.Slices.Add(new PieSlice("0%", 100)
                {
                    IsExploded = false,
                    Fill = OxyColors.DarkGray
                });
            }

            // Every call replaces the zone plot's old model with a new PlotModel.
            PlotModel _completedModel = new PlotModel();
            _completedModel.Series.Add(_completedSeries);
            _completedModel.Background = OxyColors.Transparent;

            plotStatsZone.Model = _completedModel;
        }


        //Sets the Following values for the line.
        private void SetMarkerTypes(LineSeries nSeries, bool isSmooth, double mSize, MarkerType mType, OxyColor mFill, OxyColor mStroke)
        {
            // Smoothing is chosen here. Because this runs after setPlotModel, which sets a spline,
            // passing false turns the line back into straight segments.
            nSeries.InterpolationAlgorithm = isSmooth ? InterpolationAlgorithms.CanonicalSpline : null;
            nSeries.MarkerSize = mSize;
            nSeries.MarkerType = mType;
            nSeries.MarkerFill = mFill;
            nSeries.MarkerStroke = mStroke;
        }

        /// <summary>
        /// Builds a chart around one line series. isDateTime picks a date x axis that ends now and
        /// spans the range for graphType; otherwise the x axis is in minutes and sized by duration.
        /// type picks the y axis, and type 1 also adds the heart-rate zone bands. The x axis is
        /// added before the y axis, which UpdatePlotScope depends on.
        /// </summary>
        private PlotModel setPlotModel(LineSeries normalPointsSeries, int type, bool isDateTime, string title = "", int duration = 5, GraphType graphType = GraphType.Monthly)
        {
            PlotModel plotModel = new PlotModel
            {
                Background = OxyColors.Transparent,
                LegendTextColor = OxyColors.DimGray,
            };

            // The series is drawn in white with a spline. A later SetMarkerTypes call can replace
            // that spline.
            normalPointsSeries.InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline;
            normalPointsSeries.Color = OxyColors.White;

            LinearAxis yAxisLeft = new LinearAxis();
               
            // The defaults are the same as the Monthly case. UpdatePlotScope repeats this table,
            // so the two must change together for a rebuilt chart and a rescoped one to match.
            int majorStep = 3;
            int monthsCount = 1;
            string xAxisFormat = "MM/dd";
            string xAxisTitle = "MONTH";

            switch (graphType)
            {
                case GraphType.Monthly:
                    majorStep = 3;
                    monthsCount = 1;
                    xAxisFormat = "MM/dd";
                    xAxisTitle = "MONTH";
                    break;
                case GraphType.Quarterly:
                    majorStep = 7;
                    monthsCount = 3;
                    xAxisFormat = "MMM dd";
                    xAxisTitle = "3 MONTH";
                    break;
                case GraphType.Yearly:
                    majorStep = 30;
                    monthsCount = 12;
                    xAxisFormat = "MMM";
                    xAxisTitle = "YEAR";
                    break;
                default:
                    break;
            }

            if (isDateTime)
            {
                DateTimeAxis xAxis = new DateTimeAxis();
                if (normalPointsSeries.Points != null)
                {
                    xAxis.Title = xAxisTitle;
                    xAxis.Position = AxisPosition.Bottom;
                    // On a DateTimeAxis one unit is one day, so the steps are 3, 7 or 30 days. For
                    // example, Quarterly puts ticks a week apart across three months, labelled
                    // with month name and day.
                    xAxis.MajorStep = majorStep;
                    xAxis.MinorStep = majorStep;
                    xAxis.StringFormat = xAxisFormat;
                    xAxis.Angle = -45;
                    xAxis.FontSize = 7;
                    xAxis.TitleFontSize = 7;
                    xAxis.IntervalLength = majorStep;
                    xAxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now);
                    // The window always ends now and goes back monthsCount months, so data older
                    // than the chosen range is outside the visible axis.
                    xAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddMonths(monthsCount * -1));
                    xAxis.IsPanEnabled = false;
                    xAxis.IsZoomEnabled = false;
                }
                else
                {
                    xAxis.StringFormat = "MM/dd/yyyy";
                    xAxis.Maximum = 1;
                    xAxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now);
                }
                   

                plotModel.Axes.Add(xAxis);
            }
            else
            {
                // Used for the single-workout chart, whose x values are minutes from
                // CalculateDurationForHeartRate.
                LinearAxis xAxis = new LinearAxis();
                // Charts of five minutes or more use 5-minute ticks and fit their maximum to the
                // data. Shorter ones use 1-minute ticks, capped at 3 minutes.
                int minorStep = duration >= 5 ? 5 : 1;
                xAxis.Position = AxisPosition.Bottom;
                xAxis.Title = "TIME (MIN)";
                xAxis.ClipTitle = false;
                xAxis.AxisTitleDistance = 8;
                xAxis.AxisTickToLabelDistance = 4;
                xAxis.TitleFontSize = 9;
                xAxis.FontSize = 9;
                xAxis.MajorGridlineStyle = LineStyle.None;
                xAxis.MajorGridlineColor = OxyColors.DimGray;
                xAxis.MajorStep = minorStep;
                xAxis.MinorStep = minorStep;
                xAxis.IntervalLength = minorStep;
                xAxis.Maximum = duration >= 5 ? double.NaN : 3.0;
                xAxis.IsZoomEnabled = false;
                // Zoom is off but panning is on, so the user can drag along the time axis.
                xAxis.IsPanEnabled = true;
                // The axis starts at the whole minute at or below the first x value. For example,
                // a first point at 2.7 starts the axis at 2.
                if(normalPointsSeries.Points.Count > 0)
                    xAxis.Minimum = Math.Floor(normalPointsSeries.Points.Min(x => x.X));
                else
                {
                    // An empty series gets a fixed 0 to 1 range so the axis still has a valid
                    // span.
                    xAxis.Maximum = 1;
                    xAxis.Minimum = 0;
                }
                plotModel.Axes.Add(xAxis);
            }

            yAxisLeft.IsPanEnabled = false;

            // The heart-rate axis runs from 40 bpm to 20 above the zone's upper bound, with major
            // ticks every 40. For example, an upper bound of 160 gives a top of 180 and labels at
            // 40, 80, 120 and 160.
            if (type == 1)
            {
                yAxisLeft.Title = title;
                yAxisLeft.MajorStep = 40;
                // The top of the heart-rate axis sits 20 bpm above the zone's upper bound, so the
                // red band above the zone stays in view. With no user bound, the default is used.
                yAxisLeft.Maximum = (SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB) + 20;
                yAxisLeft.MaximumPadding = 0;
                yAxisLeft.Minimum = 40;
                yAxisLeft.MinimumPadding = 0;
                yAxisLeft.MinorStep = 5;
                yAxisLeft.Position = AxisPosition.Left;
                plotModel.Axes.Add(yAxisLeft);
                yAxisLeft.FontSize = 7;
                yAxisLeft.TitleFontSize = 7;

                // Three bands sit behind the line: blue from 0 to the lower bound, green between
                // the bounds with the target-zone caption, and red from the upper bound to 250
                // bpm. Two grey lines mark the bounds, each with its value as text.
                plotModel.Annotations.Add(
                    new RectangleAnnotation
                    {
                        Fill = OxyColor.FromAColor(60, OxyColors.Blue),
                        MinimumY = 0,
                        MaximumY = SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB,
                        Layer = AnnotationLayer.BelowSeries,
                        Text = ""
                    });

                // draw target zone
                plotModel.Annotations.Add(
                    new LineAnnotation
                    {
                        Type = LineAnnotationType.Horizontal,
                        Y = SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB,
                        Color = OxyColors.DimGray,
                        LineStyle = LineStyle.Solid,
                        Selectable = false,
                        Text = (SecurityContext.TargetHRZoneLB?.ToString() ?? Defaults.TargetZoneLB.ToString())
                    });
                plotModel.Annotations.Add(
                    new RectangleAnnotation
                    {
                        Fill = OxyColor.FromAColor(60, OxyColors.Green),
                        Text = GetString(Resource.String.graph_target_hr_zone),
                        Font = Session.FontDcc.ToString(),
                        FontSize = 26,
                        TextColor = OxyColor.FromAColor(80, OxyColors.LightGray),
                        TextHorizontalAlignment = HorizontalAlignment.Center,
                        TextVerticalAlignment = VerticalAlignment.Middle,
                        MinimumY = SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB,
                        MaximumY = SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB,
                        Layer = AnnotationLayer.BelowSeries
                    });

                // rectangle, red, top
                plotModel.Annotations.Add(
                    new LineAnnotation
                    {
                        Type = LineAnnotationType.Horizontal,
                        Y = SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB,
                        Color = OxyColors.DimGray,
                        LineStyle = LineStyle.Solid,
                        Selectable = false,
                        Text = (SecurityContext.TargetHRZoneUB?.ToString() ?? Defaults.TargetZoneUB.ToString())
                    });
                plotModel.Annotations.Add(
                    new RectangleAnnotation
                    {
                        Fill = OxyColor.FromAColor(60, OxyColors.Red),
                        MinimumY = SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB,
                        MaximumY = 250,
                        Layer = AnnotationLayer.BelowSeries
                    });
            }
            else if (type == 2)
            {
                // Ratings use a fixed axis from 1 to 5, with a tick at each whole value and no
                // title.
                yAxisLeft.MajorStep = 1;
                yAxisLeft.Maximum = 5;
                yAxisLeft.MaximumPadding = 0;
                yAxisLeft.Minimum = 1;
                yAxisLeft.MinimumPadding = 0;
                yAxisLeft.MinorStep = 1;
                plotModel.Axes.Add(yAxisLeft);
            }
            else if (type == 3)
            {
                // Calories start at 0 with no fixed maximum, so the top of the axis fits the
                // highest weekly value.
                yAxisLeft.Title = title;
                yAxisLeft.MajorStep = 40;
                yAxisLeft.MaximumPadding = 0;
                yAxisLeft.Minimum = 0;
                yAxisLeft.MinimumPadding = 0;
                yAxisLeft.MinorStep = 5;
                plotModel.Axes.Add(yAxisLeft);
            }

            plotModel.PlotAreaBorderColor = OxyColors.DimGray;
            plotModel.TextColor = OxyColors.DimGray;

            plotModel.Series.Add(normalPointsSeries);

            return plotModel;
        }

        /// <summary>
        /// Moves an existing date chart to another range without rebuilding it. The bottom axis
        /// gets the new step, title, label format and lower bound, and InvalidatePlot(true) redraws
        /// the plot with its data updated.
        /// </summary>
        void UpdatePlotScope(PlotModel plotModel, GraphType graphType)
        {
            // The bottom axis is assumed to be Axes[0]. setPlotModel adds the x axis before the y
            // axis for this reason, and the plot must already have a model.
            Axis xAxisBottom = plotModel.Axes[0];
            int majorStep = 3;
            int monthsCount = 1;
            string xAxisFormat = "MM/dd";
            string xAxisTitle = "MONTH";

            switch (graphType)
            {
                case GraphType.Monthly:
                    majorStep = 3;
                    monthsCount = 1;
                    xAxisFormat = "MM/dd";
                    xAxisTitle = "MONTH";
                    break;
                case GraphType.Quarterly:
                    majorStep = 7;
                    monthsCount = 3;
                    xAxisFormat = "MMM dd";
                    xAxisTitle = "3 MONTH";
                    break;
                case GraphType.Yearly:
                    majorStep = 30;
                    monthsCount = 12;
                    xAxisFormat = "MMM";
                    xAxisTitle = "YEAR";
                    break;
                default:
                    break;
            }

            xAxisBottom.MajorStep = majorStep;
            xAxisBottom.MinorStep = majorStep;
            xAxisBottom.Title = xAxisTitle;
            xAxisBottom.IntervalLength = majorStep;
            xAxisBottom.StringFormat = xAxisFormat;
            // Only the minimum moves. The maximum stays at the time the chart was built.
            xAxisBottom.Minimum = DateTimeAxis.ToDouble(DateTime.Now.AddMonths(monthsCount * -1));

            plotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Adapter callback for a row tap. adapterType is not read, and position goes straight to
        /// WorkoutList_ItemClick.
        /// </summary>
        public void OnItemClick(AdapterTypes adapterType, int position)
        {
            WorkoutList_ItemClick(position);
        }
    }
}
