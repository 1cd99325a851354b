/*
 * Shows a full-screen landscape summary after a program is finished: it plays a completion or
 * congratulations video, shows points, calories and workout counts, and offers a dropdown to pick
 * the next program. OnCreate reads ProgramCompletionData and closes at once if it is missing or
 * not completed. Otherwise it fills the labels, preselects the finished program, sets Restart and
 * starts the video. OnPause detaches handlers and stops playback, recording that in stoppedVideo,
 * and OnResume reattaches them and restarts the right clip. Select sends NextProgramId and Restart
 * through UpdateProgram, and Continue navigates to program selection with the current program's
 * ids.
 */
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [global::Android.App.Activity(Label = "DORVEFEN YOGA", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class ChangeProgramView : BaseOActivity, IRecyclerViewItemClickListener
    {
        /// <summary>
        /// Cast in OnCreate. The list, the checkbox and OnCreate write NextProgramId and Restart,
        /// which UpdateProgram then uses.
        /// </summary>
        ChangeProgramViewModel viewModel;
        /// <summary>
        /// Created only when the completion data carries a non-empty program list. OnPause sets it
        /// back to null.
        /// </summary>
        ChangeProgramListAdapter changeProgramListAdapter;

        private Button btnContinue;
        private Button btnSelect;
        private VideoView videoView;
        private RecyclerView lvProgram;
        private TextView tvSelected;
        private CheckBox cbStart;
        private RelativeLayout rlVideoFrame;
        private LinearLayout llDropdown;

        /// <summary>
        /// Kept after OnCreate so OnItemClick can look up names and OnResume can choose which clip
        /// to replay.
        /// </summary>
        private ProgramCompletionInfo result;

        /// <summary>
        /// Set by OnPause only if a video was actually playing. OnResume replays the clip and
        /// clears it.
        /// </summary>
        bool stoppedVideo;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            Window.ClearFlags(WindowManagerFlags.DimBehind);
            SetContentView(Resource.Layout.ChangeProgram);
            SetFinishOnTouchOutside(false);

            viewModel = (ChangeProgramViewModel)ViewModel;

            var metrics = Resources.DisplayMetrics;
            var @params = Window.Attributes;
            // The window is 10 pixels smaller than the screen each way. For example, a 2400 by
            // 1080 screen gives 2390 by 1070.
            @params.Height = metrics.HeightPixels - 10;
            @params.Width = metrics.WidthPixels - 10;
            Window.Attributes = @params;
            videoView = FindViewById<VideoView>(Resource.Id.vvChangePrgramVideo);
            btnContinue = FindViewById<Button>(Resource.Id.btnChangePrgramContinue);
            btnSelect = FindViewById<Button>(Resource.Id.btnChangePrgramSelect);
            llDropdown = FindViewById<LinearLayout>(Resource.Id.llChangePrgramDropDown);
            rlVideoFrame = FindViewById<RelativeLayout>(Resource.Id.rlChangePrgramVideo);

            var tvHeading = FindViewById<TextView>(Resource.Id.tvChangePrgramHeading);
            var tvProgramName = FindViewById<TextView>(Resource.Id.tvChangePrgramProgramName);
            var tvPointsValue = FindViewById<TextView>(Resource.Id.tvChangePrgramPointsValue);
            var tvPoints = FindViewById<TextView>(Resource.Id.tvChangePrgramPoints);
            var tvCalorieValue = FindViewById<TextView>(Resource.Id.tvChangePrgramCalorieValue);
            var tvCalories = FindViewById<TextView>(Resource.Id.tvChangePrgramCalorie);
            var tvWorkoutCompleted = FindViewById<TextView>(Resource.Id.tvChangePrgrmWorkoutCompleted);
            var tvWorkouts = FindViewById<TextView>(Resource.Id.tvChangePrgramWorkouts);
            var tvWorkoutCompletedValue = FindViewById<TextView>(Resource.Id.tvChangePrgramCompleted);
            var tvWorkoutsValue = FindViewById<TextView>(Resource.Id.tvChangePrgramWorkoutValue);
            var tvCalorieBurned = FindViewById<TextView>(Resource.Id.tvChangePrgramCalorieBurned);
            var tvResumeAutomatically = FindViewById<TextView>(Resource.Id.tvChangePrgramResume);
            var tvChangeProgram = FindViewById<TextView>(Resource.Id.tvChangePrgramChangeProgram);
            tvSelected = FindViewById<TextView>(Resource.Id.tvChangePrgramSelected);
            cbStart = FindViewById<CheckBox>(Resource.Id.cbChangePrgramStart);
            lvProgram = FindViewById<RecyclerView>(Resource.Id.rvChangePrgramProgram);
            

            tvHeading.SetTypeface(Session.FontDcc, 0);
            tvProgramName.SetTypeface(Session.FontDcc, 0);
            tvPoints.SetTypeface(Session.FontDcc, 0);
            tvCalories.SetTypeface(Session.FontDcc, 0);
            tvWorkouts.SetTypeface(Session.FontDcc, 0);
            tvWorkoutCompletedValue.SetTypeface(Session.FontDcc, 0);
            tvWorkoutsValue.SetTypeface(Session.FontDcc, 0);

            cbStart.SetTypeface(Session.FontDcc, 0);
            tvChangeProgram.SetTypeface(Session.FontDcc, 0);
            tvSelected.SetTypeface(Session.FontDcc, 0);

            tvPointsValue.SetTypeface(Session.FontDDin, 0);
            tvWorkoutCompleted.SetTypeface(Session.FontDDin, 0);
            tvCalorieValue.SetTypeface(Session.FontDDin, 0);

            btnContinue.SetTypeface(Session.FontDincBold, 0);
            btnSelect.SetTypeface(Session.FontDincBold, 0);
            // Only these two lookups are null-checked, so the typeface is skipped when the layout
            // has no such view.
            tvCalorieBurned?.SetTypeface(Session.FontDcc, 0);
            tvResumeAutomatically?.SetTypeface(Session.FontDcc, 0);

            // show completion screen when successfully completed dorvefen program
            if (viewModel.ProgramCompletionData != null && viewModel.ProgramCompletionData.IsProgramCompleted)
            {
                result = viewModel.ProgramCompletionData;

                // show congrats screen instead
                if (result.ShowCongrats)
                {
                    // The existing background drawable is disposed before the congrats background
                    // replaces it.
                    rlVideoFrame.Background.Dispose();
                    rlVideoFrame.SetBackgroundResource(Resource.Drawable.ChangePrgramBgPurple);
                    tvHeading.Text = "CONGRATULATIONS!!! YOU'VE COMPLETED";
                    videoView.SetVideoURI(Session.GetResourceUri(this, Resource.Raw.DORVEFEN_Congrats_screenforapp));
                }
                else
                {
                    tvHeading.Text = GetString(Resource.String.congratulations);
                    videoView.SetVideoURI(Session.GetResourceUri(this, Resource.Raw.App_BasicCompletion_wButton));
                }

                tvProgramName.Text = result.ProgramName;
                // "N0" formats with group separators and no decimals in the current culture. For
                // example, 12345.6 shows as 12,346 under an English culture.
                tvPointsValue.Text = result.TotalPoints.ToString("N0");
                tvCalorieValue.Text = result.CaloriesBurned.ToString("N0");
                tvWorkoutCompleted.Text = result.CompletedWorkouts.ToString();
                tvWorkoutsValue.Text = result.TotalWorkouts.ToString();
                tvSelected.Text = result.ProgramName;

                if (result.ProgramList != null && result.ProgramList.Count > 0)
                {
                    // Matches by display name: the selected label starts as the finished program's
                    // name. When the list holds a program with that name, its Id becomes
                    // NextProgramId, so pressing Select without choosing keeps that program. With
                    // no match, NextProgramId is left as the view model had it.
                    var selectedProgram = result.ProgramList.FirstOrDefault(x => x.Name == tvSelected.Text);
                    if (selectedProgram != null)
                        viewModel.NextProgramId = selectedProgram.Id;

                    Session.SetupChangeProgramImages(this);
                    // The adapter gets this activity and the RecyclerView. Item clicks come back
                    // through OnItemClick once OnResume registers the listener.
                    changeProgramListAdapter = new ChangeProgramListAdapter(this, result.ProgramList, this.lvProgram);
                    lvProgram.SetAdapter(changeProgramListAdapter);
                    lvProgram.SetLayoutManager(new LinearLayoutManager(this));
                }

                // Restart starts as true on every creation, and CbStart_CheckedChange overwrites
                // it only when the checkbox state changes.
                viewModel.Restart = true;
                videoView.Start();
            }
            else
            {
                // Without completed-program data there is nothing to show, so the activity closes.
                Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            btnContinue.Click += BtnContinue_Click;
            llDropdown.Click += LlDropdown_Click;
          
            if (changeProgramListAdapter != null)
            {
                // Runs only while the field still holds the adapter from OnCreate, because OnPause
                // clears that field.
                changeProgramListAdapter.SetRecyclerViewItemClickListener(this);
            }
          
            btnSelect.Click += BtnSelect_Click;

            // Start - CheckedChange Event
            cbStart.CheckedChange += CbStart_CheckedChange;
            // End - CheckedChange Event

            videoView.Completion += VideoView_Completion;
            // Playback stopped by OnPause is restarted from scratch, choosing the video by
            // the congrats flag: unset gives the basic clip, set gives the congrats clip.
            if (stoppedVideo)
            {
                // A null result counts the same as a false flag, so it gets the basic clip on a
                // blue background.
                if (result?.ShowCongrats != true)
                {
                    rlVideoFrame.Background.Dispose();
                    rlVideoFrame.SetBackgroundResource(Resource.Drawable.ChangePrgramBgBlue);
                    videoView.SetVideoURI(Session.GetResourceUri(this, Resource.Raw.App_BasicCompletion_wButton));
                    videoView.Start();
                }
                else
                {
                    rlVideoFrame.Background.Dispose();
                    rlVideoFrame.SetBackgroundResource(Resource.Drawable.ChangePrgramBgPurple);
                    videoView.SetVideoURI(Session.GetResourceUri(this, Resource.Raw.DORVEFEN_Congrats_screenforapp));
                    videoView.Start();
                }
                stoppedVideo = false;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            btnContinue.Click -= BtnContinue_Click;
            changeProgramListAdapter = null;
            btnSelect.Click -= BtnSelect_Click;
            llDropdown.Click -= LlDropdown_Click;
            cbStart.CheckedChange -= CbStart_CheckedChange;
            videoView.Completion -= VideoView_Completion;
            // StopPlayback releases the player, which is why OnResume sets the URI again and
            // starts from the beginning instead of resuming.
            if (videoView.IsPlaying)
            {
                stoppedVideo = true;
                videoView.StopPlayback();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Session.PrgListBg is shared static state; it is disposed and nulled here so a later
            // screen does not reuse a disposed drawable.
            if (Session.PrgListBg != null)
            {
                Session.PrgListBg.Dispose();
                Session.PrgListBg = null;
            }
        }

        private void CbStart_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Mirrors the checkbox straight into the flag that UpdateProgram reads.
            viewModel.Restart = e.IsChecked;
        }

        private async void BtnSelect_Click(object sender, System.EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, this.GetString(Resource.String.loading));
            // UpdateProgram runs on the thread pool. The await returns to the UI thread, so the
            // dialog and toasts below are touched from there, and the outcome is read from
            // HasException.
            await Task.Run((() => viewModel.UpdateProgram()));
            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
            {
                Toast.MakeText(this, this.GetString(Resource.String.cannot_change_program_progress), ToastLength.Long).Show();
            }
            else
            {
                Toast.MakeText(this, this.GetString(Resource.String.update_program_success), ToastLength.Long).Show();
                // On success the dashboard opens and this screen closes. On failure it stays open
                // so another program can be picked.
                viewModel.ShowDashboardCommand.Execute();
                this.Finish();
            }
        }

        private void LlDropdown_Click(object sender, System.EventArgs e)
        {
            // Each tap toggles the list between visible and gone.
            lvProgram.Visibility = lvProgram.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
        }
      

        private async void BtnContinue_Click(object sender, System.EventArgs e)
        {
            // The video is stopped before leaving so playback does not continue during navigation.
            if (videoView.IsPlaying)
                videoView.StopPlayback();

            // Navigation arguments are an anonymous object: the ids come from the completion data,
            // OpenFirstWorkout is true and FromDashboard passes through the view model flag. The
            // activity finishes only after the navigation call completes.
            await viewModel.NavigationService.Navigate<ProgramSelectionViewModel, object>(new { ProgramId = viewModel.ProgramCompletionData.SelectedProgramId, WeekId = viewModel.ProgramCompletionData.CurrentWeekId, DayId = viewModel.ProgramCompletionData.CurrentProgramId, OpenFirstWorkout = true, PositionId = 100, WorkoutImageURL = string.Empty, HomeCaption = string.Empty, FromDashboard = viewModel.IsFromDashboard });
            this.Finish();
        }

        private void VideoView_Completion(object sender, System.EventArgs e)
        {
            // A finished video is hidden rather than looped.
            videoView.Visibility = ViewStates.Invisible;
        }
    
        public void OnItemClick(AdapterTypes adapterType, int position)
        {
            // The selected label shows the programme name from the list and the id comes from the
            // adapter's item id.
            var text = result.ProgramList.ElementAt(position).Name;
            // The id comes from the adapter's item id for that position, narrowed from long to
            // int.
            var id = (int)this.lvProgram.GetAdapter().GetItemId(position);

            tvSelected.Text = text;
            viewModel.NextProgramId = id;

            // The list collapses after a pick, as if the dropdown had been toggled closed.
            lvProgram.Visibility = ViewStates.Gone;
        }
    }
}
