/*
 * Shows the end-of-workout summary as a landscape, dialog-styled activity that reveals its results
 * in a timed sequence. OnCreate restores the cached workout if needed, has the view model compute
 * earned points (only when online) and the summary details, then slides in the heart-rate, zone
 * and total-time rows with sounds. After that it counts calories up and then points, using two
 * chained ValueAnimators. The end of the points count enables the complete button; completing
 * optionally logs the workout through the view model, then returns to the section the user came
 * from and closes the session. Custom workouts can be named or given a workout type from a list
 * that also supports deleting types through a messenger message, and most state is shared through
 * the static SessionContext, chiefly CachedWorkout.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Media;
using Android.Animation;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Database;
using Android.Text;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM;
using System.Linq;
using MvvmCross.ViewModels;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using Android.Views.Animations;
using Stream = System.IO.Stream;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Because these configuration changes are declared as handled, Android does not recreate the
    /// activity on rotation, keyboard or screen-size changes, so the long async reveal sequence in
    /// OnCreate is not restarted by them.
    /// </summary>
    [Activity(Label = "Workout Summary", Theme = "@style/CustomDialogTheme", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class WorkoutSummaryView : BaseOActivity, IRecyclerViewItemClickListener
    {
        /// <summary>
        /// Kept in a field so OnDestroy can unsubscribe the DeleteWorkoutTypeMessage handler;
        /// MvvmCross subscriptions stay alive only while their token is referenced.
        /// </summary>
        private MvxSubscriptionToken token;
        private WorkoutSummaryViewModel vm;
        private IMvxMessenger _messenger;

        /// <summary>
        /// leftIn, leftIn2 and leftInFarther are loaded from the same resource but kept separate,
        /// so each reveal step runs its own animation instance; leftIn is shared by the average
        /// heart-rate text and the heart icon.
        /// </summary>
        Animation leftIn, leftInFarther;
        TextView txtCal, txtPoints;

        /// <summary>
        /// Size of the Jallerio image before it is enlarged by 15% at the end of the points count;
        /// ResizePictureAnimation uses it as the size to shrink back to.
        /// </summary>
        private int oldWidth, oldHeight;
        private Animation leftIn2;
        private CheckBox chkLog;
        private Button btnComplete;
        TextView txtWorkoutName;
        ImageButton btnCustomWorkout;

        RecyclerView typeList;

        /// <summary>
        /// Each reveal step and each count-up has its own player, so one can be stopped while the
        /// next one starts. All six are released and nulled in btnCompleteSummary_Click, which is
        /// why most later calls use the null-conditional operator.
        /// </summary>
        MediaPlayer slideTime = null;
        MediaPlayer slideZone = null;
        MediaPlayer slideSound = null;
        MediaPlayer incrementSoundCal;
        MediaPlayer incrementSoundPoints;
        MediaPlayer bang;

        /// <summary>
        /// Counts calories from zero; its AnimationEnd handler starts valueAnimatorPts, so points
        /// only begin counting after calories finish.
        /// </summary>
        ValueAnimator valueAnimator;

        TextView txtPts;
        ValueAnimator valueAnimatorPts;

        /// <summary>
        /// One shared generator, used only through RandomNumber.
        /// </summary>
        readonly static Random randomNumber = new Random();

        readonly static object syncLock = new object();
        //Get a random number
        static int RandomNumber(int min, int max)
        {
            // System.Random instance methods are not thread-safe, so every call is serialized on
            // syncLock. The upper bound is exclusive: RandomNumber(1, 4) returns 1, 2 or 3.
            lock (syncLock)
            { // synchronize
                return randomNumber.Next(min, max);
            }
        }

        ImageView imgJallerio;
        Button btnShare;

        TextView txtAvgHr;
        TextView txtInZone;
        TextView txtBelowZone;
        TextView txtAboveZone;
        TextView txtTotalTime;

        ImageView imgHeart;
        ImageView imgInZone;
        ImageView imgTotalTime;

        /// <summary>
        /// Runs as async void. Each await hands control back to the UI loop, and the results appear
        /// in steps: summary data first, the heart-rate row 500 ms later, the zone row 500 ms after
        /// that, the time row 500 ms later, and the calorie count 750 ms after the time row.
        /// </summary>
        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The rest of the method depends on application-level state being set up. Without it
            // the app is restarted and OnCreate returns before any layout is inflated.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            // The view model is taken from the base activity and cast once; every later vm call
            // depends on this type.
            vm = (WorkoutSummaryViewModel)ViewModel;

            // CachedWorkout lives in static session state. When it is missing and a saved bundle
            // exists, it is rebuilt from the JSON stored under "cached_workout" by
            // OnSaveInstanceState, and vm.Start is called again so the view model sees it.
            if (SessionContext.CachedWorkout == null)
            {
                if (bundle != null)
                {
                    var strCachedWorkout = bundle.GetString("cached_workout");
                    SessionContext.CachedWorkout = JsonHelper.JsonBaseConverter.DeserializeObject<WorkoutsCache>(strCachedWorkout);
                    vm.Start();
                }
            }

            // Android requires window features to be requested before SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.WorkoutSummary);
            SetFinishOnTouchOutside(false);
            OverridePendingTransition(Resource.Animation.slide_up_fast_ease_out, Resource.Animation.slide_up_from_bottom);
            //Set size to dialog set
            var paras = Window.Attributes;
            // Sizes the dialog window to the display minus 20 pixels in each direction, for
            // example 1920x1080 becomes 1900x1060.
            paras.X = 0;
            paras.Height = Resources.DisplayMetrics.HeightPixels - 20;
            paras.Width = Resources.DisplayMetrics.WidthPixels - 20;
            Window.Attributes = paras;

            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Delete requests from the workout-type list arrive as messages; SubscribeOnMainThread
            // ensures ShowDeleteWorkoutTypeDialog runs on the UI thread, where it builds an
            // AlertDialog.
            token = _messenger.SubscribeOnMainThread<DeleteWorkoutTypeMessage>(ShowDeleteWorkoutTypeDialog);

            //Framework Utility Items
            TextView txtSummary = FindViewById<TextView>(Resource.Id.txtSummary);
            txtWorkoutName = FindViewById<TextView>(Resource.Id.txtWorkoutName);
            txtAvgHr = FindViewById<TextView>(Resource.Id.txtAvgHr);
            txtInZone = FindViewById<TextView>(Resource.Id.txtInZone);
            txtBelowZone = FindViewById<TextView>(Resource.Id.txtBelowZone);
            txtAboveZone = FindViewById<TextView>(Resource.Id.txtAboveZone);
            txtTotalTime = FindViewById<TextView>(Resource.Id.txtTotalTime);
            txtCal = FindViewById<TextView>(Resource.Id.txtCal);
            txtPoints = FindViewById<TextView>(Resource.Id.txtPoints);

            TextView txtInZoneText = FindViewById<TextView>(Resource.Id.txtInZoneText);
            TextView txtAvgHrText = FindViewById<TextView>(Resource.Id.txtAvgHrText);
            TextView txtTotalTimeText = FindViewById<TextView>(Resource.Id.txtTotalTimeText);
            TextView txtCalText = FindViewById<TextView>(Resource.Id.txtCalText);
            TextView txtPointsGained = FindViewById<TextView>(Resource.Id.txtPointsGained);
            txtPts = FindViewById<TextView>(Resource.Id.txtPts);
            TextView txtShare = FindViewById<TextView>(Resource.Id.txtShare);
            TextView txtHrm = FindViewById<TextView>(Resource.Id.txtHrm);
            TextView txtStar = FindViewById<TextView>(Resource.Id.txtStar);
            TextView txtStarPoint = FindViewById<TextView>(Resource.Id.txtStarPoint);

            imgHeart = FindViewById<ImageView>(Resource.Id.imgHeart);
            imgInZone = FindViewById<ImageView>(Resource.Id.imgInZone);
            imgTotalTime = FindViewById<ImageView>(Resource.Id.imgTotalTime);

            imgJallerio = FindViewById<ImageView>(Resource.Id.imgJallerio);

            // Picks one of the three head images at random; the final else covers the value 3.
            int jallerioHeadNumber = RandomNumber(1, 4);

            if (jallerioHeadNumber == 1)
                imgJallerio.SetImageResource(Resource.Drawable.jallerio_head_1);
            else if (jallerioHeadNumber == 2)
                imgJallerio.SetImageResource(Resource.Drawable.jallerio_head_2);
            else
                imgJallerio.SetImageResource(Resource.Drawable.jallerio_head_3);

            chkLog = FindViewById<CheckBox>(Resource.Id.chkLog);
            btnComplete = FindViewById<Button>(Resource.Id.btnComplete);

            btnCustomWorkout = FindViewById<ImageButton>(Resource.Id.imgBtnSpinner);
            btnShare = FindViewById<Button>(Resource.Id.btnShare);

            typeList = FindViewById<RecyclerView>(Resource.Id.customSpinnerList);

            // Sharing is hidden on TV devices.
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
            {
                FindViewById(Resource.Id.layoutShareTab).Visibility = ViewStates.Gone;
            }

            // The offline flag is recomputed here and again in LeaveSummary, so it reflects
            // connectivity at each point rather than an earlier value.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                SessionContext.IsOfflineMode = true;
            }
            else
            {
                SessionContext.IsOfflineMode = false;
            }

            // Complete stays disabled until ValueAnimatorPts_AnimationEnd enables it, so the
            // workout cannot be completed before the counts finish.
            btnComplete.Enabled = false;

            // The notice text depends on two flags. With both set, it shows the combined message
            // and both star markers; offline only shows the point star; without a heart-rate
            // monitor only shows the plain star.
            if (SessionContext.IsOfflineMode || SessionContext.WithoutHRM)
            {
                txtHrm.Visibility = ViewStates.Visible;
                if (SessionContext.WithoutHRM && SessionContext.IsOfflineMode)
                {
                    txtHrm.Text = GetString(Resource.String.workout_without_hrm_and_offline);
                    txtStar.Visibility = ViewStates.Visible;
                    txtStarPoint.Visibility = ViewStates.Visible;
                }
                else if (SessionContext.IsOfflineMode)
                {
                    txtHrm.Text = GetString(Resource.String.workout_offline_mode);
                    txtStarPoint.Visibility = ViewStates.Visible;
                }
                else if (SessionContext.WithoutHRM)
                {
                    txtHrm.Text = GetString(Resource.String.workout_without_hrm);
                    txtStar.Visibility = ViewStates.Visible;
                }
            }

            // Set initial values for all items
            imgJallerio.Visibility = ViewStates.Invisible;
            // Every result view, including the Jallerio image, starts invisible so the reveal
            // steps below can show them one group at a time.
            txtAvgHr.Visibility = ViewStates.Invisible;
            txtInZone.Visibility = ViewStates.Invisible;
            txtAboveZone.Visibility = ViewStates.Invisible;
            txtBelowZone.Visibility = ViewStates.Invisible;
            txtTotalTime.Visibility = ViewStates.Invisible;
            txtCal.Visibility = ViewStates.Invisible;

            imgHeart.Visibility = ViewStates.Invisible;
            imgInZone.Visibility = ViewStates.Invisible;
            imgTotalTime.Visibility = ViewStates.Invisible;

            txtPoints.Visibility = ViewStates.Invisible;
            btnCustomWorkout.Visibility = ViewStates.Invisible;
            txtPts.Visibility = ViewStates.Invisible;


            // Apply Fonts
            txtAvgHr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            // Value texts use FontDcc, while labels, the workout name and the complete button use
            // FontDincBold.
            txtInZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtTotalTime.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtCal.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtPoints.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtPts.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            chkLog.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtShare.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // Apply Fonts
            txtStar.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStarPoint.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtHrm.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtInZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtBelowZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtAboveZone.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // Apply Fonts
            btnComplete.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);

            txtInZoneText.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);
            txtAvgHrText.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);
            txtTotalTimeText.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);
            txtWorkoutName.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);
            txtSummary.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);
            txtCalText.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);
            txtPointsGained.SetTypeface(Session.FontDincBold, TypefaceStyle.Normal);

            // Three bell players accompany the three slide-in steps, two roll-up players accompany
            // the calorie and point counts, and the hi-hat plays when the points count ends.
            slideSound = MediaPlayer.Create(this, Resource.Raw.stirbell);
            slideZone = MediaPlayer.Create(this, Resource.Raw.stirbell);
            slideTime = MediaPlayer.Create(this, Resource.Raw.stirbell);
            incrementSoundCal = MediaPlayer.Create(this, Resource.Raw.rollup);
            incrementSoundPoints = MediaPlayer.Create(this, Resource.Raw.rollup);
            bang = MediaPlayer.Create(this, Resource.Raw.hi_hat);

            // Earned points are computed only when online, on a thread-pool thread behind a
            // loading dialog. GetSummaryDetails then runs after that computation has finished,
            // whether or not the app is offline.
            if (!SessionContext.IsOfflineMode)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                await Task.Run(() => vm.CalculateWorkoutEarnedPoints(SessionContext.CachedWorkout));
                PopupHelper.DismissLoadingDialog(this);
            }

            vm.GetSummaryDetails();

            // Short pause before the first reveal step.
            await Task.Delay(500);

            LayoutMethods.HideSoftInput(this, txtWorkoutName);

            // First step: the average heart rate and heart icon slide in with the first bell.
            // Total time is filled in now but stays hidden until the third step. The workout name
            // or custom-type controls are also set up here.
            RunOnUiThread(() =>
            {
                leftIn = AnimationUtils.LoadAnimation(this, Resource.Animation.anim_left_in);
                leftIn2 = AnimationUtils.LoadAnimation(this, Resource.Animation.anim_left_in);
                leftInFarther = AnimationUtils.LoadAnimation(this, Resource.Animation.anim_left_in);

                txtAvgHr.StartAnimation(leftIn);
                imgHeart.StartAnimation(leftIn);

                txtTotalTime.Text = vm.SummaryDetails.FormattedTotalTime;

                slideSound.Start();

                txtAvgHr.Visibility = imgHeart.Visibility = ViewStates.Visible;
                btnShare.Visibility = ViewStates.Visible;

                if (Microsoft.Maui.Devices.DeviceInfo.Idiom != Microsoft.Maui.Devices.DeviceIdiom.TV)
                {
                    btnShare.Visibility = ViewStates.Visible;
                }

                // Live workouts and workouts with a video id show their stored name. Any other
                // workout is treated as custom: the type-picker button is shown and the list
                // adapter is built, leaving the name field for the user to fill.
                if (SessionContext.CachedWorkout.IsLiveWorkout)
                {
                    txtWorkoutName.Text = SessionContext.CachedWorkout.Name;
                    btnCustomWorkout.Visibility = ViewStates.Invisible;
                }
                else
                {
                    if (SessionContext.CachedWorkout.VideoId != null)
                    {
                        txtWorkoutName.Text = SessionContext.CachedWorkout.Name;
                    }
                    else
                    {
                        btnCustomWorkout.Visibility = ViewStates.Visible;
                        Session.SetupCustomSummaryImages(this);
                        SetCustomSpinnerAdapter();
                    }
                }

                // Zone percentages are shown only when TimeInZone has a value; otherwise all three
                // read " 0%".
                if (vm.SummaryDetails.TimeInZone != null)
                {
                    txtInZone.Text = vm.SummaryDetails.TimeInZone.ToString() + "%";
                    txtBelowZone.Text = vm.SummaryDetails.BelowZone.ToString() + "%";
                    txtAboveZone.Text = vm.SummaryDetails.AboveZone.ToString() + "%";
                }
                else
                {
                    txtAboveZone.Text = txtBelowZone.Text = txtInZone.Text = " 0%";
                }

                // Shows "--" when there is no average heart rate.
                txtAvgHr.Text = vm.SummaryDetails.AvgHeartRate == null ? "--" : vm.SummaryDetails.AvgHeartRate.ToString();

            });

            await Task.Delay(500);

            // If an ObjectDisposedException surfaces from these steps, a fresh summary is opened
            // through NavigateTo and this instance finishes without running the count-ups.
            try
            {
                RunOnUiThread(() =>
                {
                    // Each step stops the previous step's bell before starting its own, so the
                    // sounds do not overlap.
                    slideSound?.Stop();
                    slideZone?.Start();

                    imgInZone.StartAnimation(leftIn2);
                    txtInZone.StartAnimation(leftIn2);
                    txtBelowZone.StartAnimation(leftIn2);
                    txtAboveZone.StartAnimation(leftIn2);

                    imgInZone.Visibility = txtInZone.Visibility =
                    txtAboveZone.Visibility = txtBelowZone.Visibility =
                        ViewStates.Visible;
                });

                // Same 500 ms spacing between the zone row and the total-time row.
                await Task.Delay(500);

                RunOnUiThread(() =>
                {
                    slideZone?.Stop();
                    slideTime?.Start();

                    imgTotalTime.StartAnimation(leftInFarther);
                    txtTotalTime.StartAnimation(leftInFarther);

                    txtTotalTime.Visibility = imgTotalTime.Visibility = ViewStates.Visible;
                });
            }
            catch (ObjectDisposedException)
            {
                await NavigateTo<WorkoutSummaryViewModel>(true);
                Finish();
                return;
            }

            // Calories appear 750 ms after the time row, and their roll-up sound starts with the
            // count.
            await Task.Delay(750);

            RunOnUiThread(() =>
            {
                txtCal.Visibility = ViewStates.Visible;

            });

            incrementSoundCal.Start();

            // Both animators count from zero to the value, with a duration in milliseconds equal
            // to that value. For example, 350 calories count 0 to 350 over 350 ms, and 1200 points
            // take 1.2 s. Null calories count as 0, which gives a zero-length animation.
            valueAnimator = ValueAnimator.OfInt(0, vm.SummaryDetails.CaloriesBurned.GetValueOrDefault());
            // The points animator is only configured here; ValueAnimator_AnimationEnd starts it.
            valueAnimatorPts = ValueAnimator.OfInt(0, vm.SummaryDetails.PointsEarned);

            valueAnimator.SetDuration(vm.SummaryDetails.CaloriesBurned.GetValueOrDefault());
            valueAnimator.Update += ValueAnimator_Update;
            valueAnimator.AnimationEnd += ValueAnimator_AnimationEnd;
            valueAnimator.Start();

            valueAnimatorPts.SetDuration(vm.SummaryDetails.PointsEarned);
            valueAnimatorPts.Update += ValueAnimatorPts_Update;
            valueAnimatorPts.AnimationEnd += ValueAnimatorPts_AnimationEnd;

            // Handlers are attached only after the reveal and count setup is done, and
            // btnCompleteSummary_Click detaches all four of them.
            btnComplete.Click += btnCompleteSummary_Click;
            btnShare.Click += btnShare_Click;
            btnCustomWorkout.Click += btnOpenList_Click;
            txtWorkoutName.KeyPress += txtWorkoutName_KeyPress;
        }
        protected override void OnResume()
        {
            base.OnResume();
        }
        protected override void OnPause()
        {
            base.OnPause();

        }
        /// <summary>
        /// Disposes the slide animations, drops the message subscription and detaches the animator
        /// handlers, so no update or end callback runs against this activity's views after it is
        /// destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            leftIn?.Dispose();
            leftIn = null;
            leftIn2?.Dispose();
            leftIn2 = null;
            leftInFarther?.Dispose();
            leftInFarther = null;

            if (token != null)
                _messenger.Unsubscribe<DeleteWorkoutTypeMessage>(token);

            if (valueAnimator != null)
            {
                valueAnimator.Update -= ValueAnimator_Update;
                valueAnimator.AnimationEnd -= ValueAnimator_AnimationEnd;
                valueAnimator.Dispose();
            }
            if (valueAnimatorPts != null)
            {
                valueAnimatorPts.Update -= ValueAnimatorPts_Update;
                valueAnimatorPts.AnimationEnd -= ValueAnimatorPts_AnimationEnd;
                valueAnimatorPts.Dispose();
            }
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Writes CachedWorkout as JSON under "cached_workout", the same key OnCreate reads to
            // restore it.
            if (SessionContext.CachedWorkout != null)
            {
                base.OnSaveInstanceState(outState);

                var strSummaryDetails = JsonHelper.JsonBaseConverter.SerializeObject(SessionContext.CachedWorkout);
                outState.PutString("cached_workout", strSummaryDetails);
            }

        }

        private void btnOpenList_Click(object sender, EventArgs e)
        {
            // Toggles the workout-type list between visible and invisible.
            typeList.Visibility = typeList.Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
        }

        private void txtWorkoutName_KeyPress(object sender, View.KeyEventArgs e)
        {
            // Pressing Enter commits the typed text as a custom name and clears the workout type.
            // Other keys are marked unhandled so the text field processes them normally.
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
            {
                SessionContext.CachedWorkout.Name = txtWorkoutName.Text;
                SessionContext.CachedWorkout.WorkoutTypeId = null;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Disables the button at once so repeated taps do nothing, records the click, settles the
        /// workout name, and calls LeaveSummary. LeaveSummary is async void, so its work continues
        /// after this method returns and releases the sound players. Examples for a custom workout:
        /// typing "Leg Day" over a selected type named "Run" stores "Leg Day" with no type; an
        /// empty name with logging checked stores "CUSTOM WORKOUT"; an empty name without logging
        /// leaves the name as it is.
        /// </summary>
        void btnCompleteSummary_Click(object sender, EventArgs e)
        {
            btnComplete.Enabled = false;

            if (SessionContext.CachedWorkout != null)
            {
                string toLog = vm.LogWorkout == true ? "Logged" : "Not logged";
                var workout = SessionContext.CachedWorkout.Name ?? "Custom Workout";
                analyticsService.LogClick("CompleteWorkoutButton( " + toLog + " )", workout);
            }

            // Workouts with a video id keep their own name; only custom workouts go through the
            // naming rules.
            if (SessionContext.CachedWorkout.VideoId == null)
            {
                if (!string.IsNullOrWhiteSpace(txtWorkoutName.Text))
                {
                    // A selected type is kept only when the field still shows that type's name;
                    // any edited text turns the workout into an untyped custom workout.
                    if (SessionContext.CachedWorkout.WorkoutTypeId == null || txtWorkoutName.Text != SessionContext.CachedWorkout.Name)
                    {
                        SessionContext.CachedWorkout.Name = txtWorkoutName.Text;
                        SessionContext.CachedWorkout.WorkoutTypeId = null;
                    }
                    LeaveSummary();
                }
                else
                {
                    //User didn't type a custom name and user is trying to log
                    if (chkLog.Checked)
                    {
                        SessionContext.CachedWorkout.Name = "CUSTOM WORKOUT";
                        SessionContext.CachedWorkout.WorkoutTypeId = null;

                        LeaveSummary();
                    }
                    else
                    {
                        LeaveSummary();
                    }
                }
            }
            else
            {
                LeaveSummary();
            }

            // Detaches the handlers attached at the end of OnCreate, then releases every player
            // and nulls it. This is why later sound calls use the null-conditional operator.
            btnComplete.Click -= btnCompleteSummary_Click;
            btnShare.Click -= btnShare_Click;
            btnCustomWorkout.Click -= btnOpenList_Click;
            txtWorkoutName.KeyPress -= txtWorkoutName_KeyPress;

            slideSound?.Release();
            slideTime?.Release();
            slideZone?.Release();
            incrementSoundCal?.Release();
            incrementSoundPoints?.Release();
            bang?.Release();

            slideSound = null;
            slideTime = null;
            slideZone = null;
            incrementSoundCal = null;
            incrementSoundPoints = null;
            bang = null;
        }

        void btnShare_Click(object sender, EventArgs e)
        {
            // Without storage permission this tap only requests it and does not share; the user
            // has to tap again once permission is granted.
            if (!SessionContext.StoragePermissionGranted)
            {
                PermissionHelper.CheckStoragePermissions(this, true);
            }
            else
            {
                var view = Window.DecorView;

                SaveAndShare(view);
            }
        }

        /// <summary>
        /// Asks for confirmation. On Yes, it looks up the cached type by id and deletes it on a
        /// background task, then returns to the UI thread. If the view model reports no exception,
        /// the type is removed from the cache and the list is rebuilt; if the current workout used
        /// that type, it is moved to the type at index 1. If no cached type matches the id, the
        /// delete is skipped, but the continuation still runs.
        /// </summary>
        private void ShowDeleteWorkoutTypeDialog(DeleteWorkoutTypeMessage obj)
        {
            WorkoutTypesCache workoutType = null;
            AlertDialog.Builder dialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
            dialog.SetTitle("Remove Workout Type");
            dialog.SetMessage("Are you sure you want to delete this workout type?");
            dialog.SetPositiveButton("Yes", (sender, a) =>
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                Task.Factory.StartNew(() =>
                {
                    workoutType = SessionContext.CachedWorkoutTypes.FirstOrDefault(item => item.TypeId == obj.WorkoutTypeId);
                    if (workoutType == null)
                        return;

                    vm.DeleteWorkoutType(workoutType.TypeId);


                }).ContinueWith(task =>
                {
                    RunOnUiThread(() =>
                      {
                          PopupHelper.DismissLoadingDialog(this);

                          if (!vm.HasException)
                          {
                              SessionContext.CachedWorkoutTypes.Remove(workoutType);
                              SetCustomSpinnerAdapter();
                              // Index 1 is used because position 0 of the list stands for entering
                              // a custom name, as OnItemClick shows.
                              if (SessionContext.CachedWorkout.WorkoutTypeId == obj.WorkoutTypeId)
                                  SetWorkoutType(1);
                          }
                          else
                          {
                              PopupHelper.ShowAlertDialog(this, GetString(Resource.String.error), GetString(Resource.String.begin_workout_loading_error), "OK", null);
                          }

                      });
                });
            });
            dialog.SetNegativeButton("No", (sender, a) =>
                  {

                  });
            dialog.Show();
        }
        private void SetCustomSpinnerAdapter()
        {
            // A new adapter is built over the current CachedWorkoutTypes on every call, so
            // removals show up. The layout manager is set only the first time.
            var adapter = new CustomSpinnerAdapter(this, SessionContext.CachedWorkoutTypes);
            typeList.SetAdapter(adapter);

            if (typeList.GetLayoutManager() == null)
                typeList.SetLayoutManager(new LinearLayoutManager(this));
        }
        private void SetWorkoutType(int position)
        {
            // The position indexes CachedWorkoutTypes directly, and the type's id and name are
            // copied into both the cached workout and the name field.
            SessionContext.CachedWorkout.WorkoutTypeId = SessionContext.CachedWorkoutTypes[position].TypeId;
            SessionContext.CachedWorkout.Name = txtWorkoutName.Text = SessionContext.CachedWorkoutTypes[position].Name;
        }

        private void SaveAndShare(View view)
        {
            Bitmap returnedBitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(returnedBitmap);
            view.Draw(canvas);

            ContentValues contentValues = new ContentValues();
            // The name suffix is the millisecond part of the current UTC time, so it ranges from 0
            // to 999.
            string fileName = "ddpshare_" + DateTime.UtcNow.Millisecond + ".jpg";
            contentValues.Put(MediaStore.Images.Media.InterfaceConsts.DisplayName, fileName);

            var uri = ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, contentValues);
            Stream outImage = ContentResolver.OpenOutputStream(uri);

            // Any exception while compressing or writing is ignored; the check on outImage below
            // decides between sharing and showing the error toast.
            try
            {
                returnedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, outImage);
                outImage.Flush();
                outImage.Close();
            }
            catch (Exception)
            {
            }

            if (outImage != null)
            {
                // Replaces the process StrictMode VM policy with a freshly built one, which has no
                // detections set, before the content URI is handed to another app.
                StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());

                Intent shareIntent = new Intent(Intent.ActionSend);
                shareIntent.SetType("image/*");

                shareIntent.PutExtra(Intent.ExtraStream, uri);
                StartActivity(Intent.CreateChooser(shareIntent, "Share to"));
            }
            else
            {
                PopupHelper.ShowToast(this, "An error occurred while sharing your summary. Please try again.", ToastLength.Long);
            }
        }

        /// <summary>
        /// Runs when the points count ends. It stops the roll-up, plays the hi-hat and shows the
        /// Jallerio image enlarged by 15% with integer truncation: 200x180 becomes 230x207, and a
        /// width of 101 becomes 116. After 50 ms it shrinks back to the saved size over 100 ms.
        /// After another 200 ms it takes a screenshot, checks the log box and enables Complete,
        /// which is the only place the button is enabled.
        /// </summary>
        private async void ValueAnimatorPts_AnimationEnd(object sender, EventArgs e)
        {
            incrementSoundPoints?.Stop();
            bang.Start();

            imgJallerio.Visibility = ViewStates.Visible;
            imgJallerio.Measure(imgJallerio.MeasuredWidth, imgJallerio.MeasuredHeight);
            // The laid-out size is saved before the layout parameters are changed, so the shrink
            // animation returns the image to its original size.
            oldHeight = imgJallerio.Height;
            oldWidth = imgJallerio.Width;

            var layoutParams = imgJallerio.LayoutParameters as RelativeLayout.LayoutParams;
            layoutParams.Height = imgJallerio.Height + (imgJallerio.Height * 15) / 100;
            layoutParams.Width = imgJallerio.Width + (imgJallerio.Width * 15) / 100;
            imgJallerio.LayoutParameters = layoutParams;

            await Task.Delay(50);

            var anim = new ResizePictureAnimation(imgJallerio, oldWidth, oldHeight);
            anim.Duration = 100;
            imgJallerio.StartAnimation(anim);

            await Task.Delay(200);

            var rootView = Window.DecorView;
            getScreenshot(rootView);

            chkLog.Checked = true;
            btnComplete.Enabled = true;
        }

        private void ValueAnimatorPts_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // Shows the current animated integer with invariant grouping, so 1234 displays as
            // "1,234".
            txtPoints.Text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", (int)e.Animation.GetAnimatedValue(""));
        }
        private void ValueAnimator_AnimationEnd(object sender, EventArgs e)
        {
            // Chains the two counts: when calories finish, the points views appear, the sound
            // switches to the points roll-up, and the points animator starts.
            txtPts.Visibility = txtPoints.Visibility = ViewStates.Visible;

            incrementSoundCal?.Stop();
            incrementSoundPoints?.Start();
            valueAnimatorPts.Start();

        }
        private void ValueAnimator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // Same formatting as the points counter, applied to calories.
            txtCal.Text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", (int)e.Animation.GetAnimatedValue(""));
        }
        private static void getScreenshot(View view)
        {
            // create bitmap screen capture
            try
            {
                // Draws the view into a new bitmap of its full size; any failure is caught and
                // ignored.
                Bitmap bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(bitmap);
                view.Draw(canvas);
            }
            catch
            {

            }
        }

        private async void LeaveSummary()
        {
            // Connectivity is checked again at the moment of leaving, and the loading dialog is
            // shown only when online.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                SessionContext.IsOfflineMode = true;
            }
            else
            {
                SessionContext.IsOfflineMode = false;
                PopupHelper.ShowLoadingDialog(this, "Loading");
            }

            // When logging is checked, CompleteWorkoutCommand runs on a background thread, and the
            // outcome is handled on the UI thread. A sync exception shows the error dialog.
            // Otherwise, the prize wheel opens when allowed and online, receiving the previous
            // section. If the wheel is not opened, the loading dialog is dismissed and the app
            // either shows the error dialog (offline) or returns to the previous section. When
            // logging is unchecked, it navigates back directly.
            if (chkLog.Checked)
            {
                await Task.Run(() => vm.CompleteWorkoutCommand.Execute(null)).ContinueWith((arg) =>
                {
                    RunOnUiThread(() =>
                    {
                        if (vm.HasSyncException)
                        {
                            ShowErrorDialog();
                        }
                        else
                        {
                            if (SessionContext.PrwhCanShowPopup && DownloadSupport.IsNetworkAvailable(this))
                            {
                                var intent = new Intent(this, typeof(PrizeWheelView));
                                intent.PutExtra("previousPageInt", vm.SummaryDetails.PreviousSection);
                                StartActivity(intent);
                            }
                            else
                            {
                                PopupHelper.DismissLoadingDialog(this);
                                if (!DownloadSupport.IsNetworkAvailable(this))
                                {
                                    if (chkLog.Checked)
                                    {
                                        ShowErrorDialog();
                                    }
                                    else
                                    {
                                        NavigateToSection();
                                    }
                                }
                                else
                                {
                                    NavigateToSection();
                                }
                            }
                        }
                    });
                });
            }
            else
            {
                NavigateToSection();
            }
        }

        private void NavigateToSection()
        {
            // PreviousSection 0 goes to the dashboard and 1 to the program, while any other value,
            // such as 5, goes to workouts. SelectedMenu is set to 0, 1 or 2 to match before the
            // command runs. The session is then closed by message and the activity finishes.
            if (vm.SummaryDetails.PreviousSection == 0)
            {
                CustomAdapter.SelectedMenu = 0;
                ((WorkoutSummaryViewModel)ViewModel).ShowDashboardCommand.Execute(null);
            }
            else if (vm.SummaryDetails.PreviousSection == 1)
            {
                CustomAdapter.SelectedMenu = 1;

                ((WorkoutSummaryViewModel)ViewModel).ShowMyProgramCommand.Execute(null);
            }
            else
            {
                CustomAdapter.SelectedMenu = 2;
                ((WorkoutSummaryViewModel)ViewModel).ShowWorkoutCommand.Execute(null);
            }

            _messenger.Publish(new CloseSessionMessage(this, 1));
            Finish();
        }
        private void ShowErrorDialog()
        {
            var dialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogTheme);
            // The dialog cannot be cancelled, so its only way out is Ok, which always returns to
            // the dashboard, closes the session and finishes the activity.
            dialog.SetCancelable(false);
            dialog.SetMessage(GetString(Resource.String.workout_sync_error));

            dialog.SetPositiveButton("Ok", (se, de) =>
            {
                CustomAdapter.SelectedMenu = 0;
                ((WorkoutSummaryViewModel)ViewModel).ShowDashboardCommand.Execute(null);

                _messenger.Publish(new CloseSessionMessage(this, 1));
                Finish();
            });

            // Showing a dialog on an activity that is already finishing is skipped.
            if (!IsFinishing)
                dialog.Show();
        }

        public void OnItemClick(AdapterTypes adapterType, int position)
        {
            // Position 0 means enter a custom name: the type is cleared, the field is enabled and
            // emptied (hint included) and the keyboard opens. Any other position selects that
            // type. Either way the list is hidden afterwards.
            if (position != 0)
            {
                SetWorkoutType(position);
            }
            else
            {
                SessionContext.CachedWorkout.WorkoutTypeId = null;
                txtWorkoutName.Enabled = true;
                txtWorkoutName.Text = txtWorkoutName.Hint = "";
                LayoutMethods.ShowSoftInput(this, txtWorkoutName);
            }

            typeList.Visibility = ViewStates.Invisible;

        }
    }
}
