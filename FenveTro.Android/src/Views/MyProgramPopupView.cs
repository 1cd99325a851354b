/*
 * Dialog-themed activity for choosing a program week for the workout in the static
 * SelectedWorkout, which the caller sets before starting it. OnCreate sizes the window, wires week
 * navigation and cancel, starts LoadData, and subscribes to dismiss and save-weeks messages on
 * static tokens, first dropping any left by an earlier instance. LoadData fetches the program on a
 * background task, validates it, builds WorkoutToAddProgram and refreshes the week label and
 * arrows on the UI thread. SaveWeeks saves the weeks from the current one onward and updates
 * calendar events when allowed, then reopens WorkoutsView.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Devices;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// My program popup view.
    /// </summary>
    [Activity(Label = "MyProgramPopupView", Theme = "@style/CustomDialogTheme", NoHistory = true)]
    public class MyProgramPopupView : BaseOActivity
    {
        private MyProgramPopupViewModel viewModel;
        private IMvxMessenger messenger;
        /// <summary>
        /// The tokens are static and shared by all instances, so a new popup can unsubscribe the
        /// previous instance's handlers before subscribing its own.
        /// </summary>
        private static MvxSubscriptionToken token;
        private static MvxSubscriptionToken token1;
        private View btnPreviousWeek, btnNextWeek, btnCancel;
        private TextView tvWeekName;
        private IDatabaseService DBService { get; set; }
        /// <summary>
        /// Read by LoadData for the title, id, difficulty, ordinal and weekly-guide flag, so it
        /// must be set before this activity starts.
        /// </summary>
        public static VideoResult SelectedWorkout;

        /// <summary>
        /// Called when the myprogram popup view created.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            // RequestWindowFeature has to come before SetContentView. Touches outside the window
            // do not close the popup.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            this.SetFinishOnTouchOutside(false);
            this.SetContentView(Resource.Layout.fragment_workout_myprogram_popup);
            // Offsets the window by 20 px and sizes it to the screen height minus 100 px and three
            // quarters of the width. For example, on a 1920×1080 display that gives a 1440 × 980
            // window.
            var p = Window.Attributes;
            p.X = 20;
            p.Height = Resources.DisplayMetrics.HeightPixels - 100;
            p.Width = Resources.DisplayMetrics.WidthPixels * 3 / 4;
            Window.Attributes = p;
            viewModel = (MyProgramPopupViewModel)this.ViewModel;

            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Drops subscriptions still held in the static tokens, from a previous popup instance.
            if(token != null) messenger.Unsubscribe<DismissMyProgramPopupMessage>(token);
            if(token1 != null) messenger.Unsubscribe<SaveWeeksMyProgramPopupMessage>(token1);

            btnPreviousWeek = this.FindViewById(Resource.Id.programWeeks_led);
            btnNextWeek = this.FindViewById(Resource.Id.programWeeks_right);
            tvWeekName = this.FindViewById<TextView>(Resource.Id.tvWeekName);
            var programList = this.FindViewById<CorrectMvxRecyclerView>(Resource.Id.popupProgramlist);
            btnCancel = this.FindViewById(Resource.Id.btnCancelPopup);

            programList.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
            programList.SetScrollContainer(false);

            btnPreviousWeek.Click += BtnPreviousWeek_Click;
            btnNextWeek.Click += BtnNextWeek_Click;
            btnCancel.Click += BtnCancel_Click;

            LoadData();

            token = messenger.SubscribeOnMainThread<DismissMyProgramPopupMessage>(DismissPopup);
            token1 = messenger.SubscribeOnMainThread<SaveWeeksMyProgramPopupMessage>(SaveWeeks);
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Returns to WorkoutsView with SaveWeeksPopup false. DismissPopup then unsubscribes
            // both tokens and calls Finish again.
            var intent = new Intent(this, typeof(WorkoutsView));
            intent.PutExtra("SaveWeeksPopup", false);
            this.StartActivity(intent);
            this.Finish();

            PopupHelper.DismissLoadingDialog(this);
            DismissPopup(null);

        }

        protected override void OnResume()
        {
            // Removing before adding leaves exactly one Cancel handler, even though OnCreate has
            // already attached it.
            btnCancel.Click -= BtnCancel_Click;
            btnCancel.Click += BtnCancel_Click;
            base.OnResume();
        }

        private void LoadData()
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // The continuation is not posted to the UI thread, so only the label, button and focus
            // updates are wrapped in RunOnUiThread.
            Task.Run(() => viewModel.GetMyProgramAsync()).ContinueWith(task =>
            {
                PopupHelper.DismissLoadingDialog(this);
                if (viewModel == null)
                {
                    PopupHelper.ShowAlertDialog(this, "My Program", GetString(Resource.String.error_http_response_empty), "OK");
                    return;
                }
                // On failure, an expired session logs out, clears the security context and
                // finishes. The error message is shown either way.
                if (viewModel.HasException)
                {
                    //Handle Session Details Expiration
                    if (SessionContext.HasExpectationFailed)
                    {
                        viewModel.Logout();
                        SecurityContext.Clear();
                        this.Finish();
                    }

                    ErrorHandling.ShowErrorMessage("Blood Sugar", this, true);
                    return;
                }
                if (viewModel.UserProgramModel.ProgramDetails == null)
                {
                    PopupHelper.ShowAlertDialog(this, "My Program", GetString(Resource.String.error_http_response_empty), "OK");
                    return;
                }

                // A completed program marks SecurityContext as finished, shows the dashboard and
                // finishes, but execution still continues to the checks below.
                if (viewModel.UserProgramModel.ProgramDetails.IsCompleted)
                {
                    SecurityContext.IsProgramFinished = true;
                    viewModel.ShowDashboardCommand.Execute(null);
                    this.Finish();
                }

                if (viewModel.UserProgramModel.ProgramDetails.UserProgramWeeks == null ||
                    viewModel.UserProgramModel.ProgramDetails.UserProgramWeeks.Count == 0)
                {
                    PopupHelper.ShowAlertDialog(this, "My Program", GetString(Resource.String.error_http_response_empty), "OK");
                    return;
                }

                // PresentedWeekNumber is a zero-based index into UserProgramWeeks. The entry takes
                // the first day of that week, and CreatedOn from its first video or the default
                // value when the week has no videos.
                viewModel.WorkoutToAddProgram = new UserProgramVideos
                {
                    Id = 0,
                    IsWeeklyGuide = SelectedWorkout.IsWeeklyGuide,
                    VideoDifficulty = SelectedWorkout.Difficulty,
                    VideoId = SelectedWorkout.Id,
                    VideoName = SelectedWorkout.Title,
                    Ordinal = SelectedWorkout.Ordinal,
                    UserProgramDays = viewModel.UserProgramModel.ProgramDetails.UserProgramWeeks[viewModel.PresentedWeekNumber].UserProgramDays.FirstOrDefault(),
                    CreatedOn = viewModel.UserProgramModel.ProgramDetails.UserProgramWeeks[viewModel.PresentedWeekNumber].UserProgramVideosList.FirstOrDefault()?.CreatedOn ?? default,
                };

                this.RunOnUiThread(() =>
                {
                    UpdateWeekName();
                    UpdateWeekButtonStates();
                    // On TV the next-week arrow gets focus, so D-pad navigation has a starting
                    // point.
                    if (DeviceInfo.Idiom == DeviceIdiom.TV)
                    {
                        btnNextWeek.RequestFocus();
                    }
                });
                PopupHelper.DismissLoadingDialog(this);
            });
        }

        /// <summary>
        /// Triggers to saves program weeks.
        /// </summary>
        /// <param name="sender">Object of varying type.</param>
        private void SaveWeeks(object sender)
        {
            PopupHelper.ShowLoadingDialog(this, "Saving");
            //This function aims to reduce the saving process time as well as running saving and calendar process in background task.
            var currentWeek = GetCurrentWeek() - 1;
            var programWeeks = viewModel.UserProgramModel.ProgramDetails.UserProgramWeeks.Skip(currentWeek).ToList();

            var programWeekResult = new List<ProgramWeekEditModel>();

            DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();
            var calendarEvents = DBService.GetItems<DefaultCalendar>();
            // Without stored DefaultCalendar rows, the weeks are only saved, and with calendar
            // access existing events are removed before WorkoutsView opens with SaveWeeksPopup
            // true. Otherwise each saved result is added to the calendar when access is allowed,
            // and WorkoutsView always opens with SaveWeeksPopup false.
            if (calendarEvents.Count == 0)
            {
                Task.Run(() =>
                {
                    foreach (UserProgramWeeks item in programWeeks)
                    {
                        viewModel.SaveProgramWeeks(item);
                    }
                }).ContinueWith(arg =>
                {
                    // Closes the popup and its subscriptions before WorkoutsView is started. In
                    // this branch WorkoutsView only opens when calendar access is allowed.
                    DismissPopup(null);
                    PopupHelper.DismissLoadingDialog(this);
                    if (SessionContext.CanAccessCalendar)
                    {
                        RemoveAllCalendarEventsFromStartingToday();
                        RemoveCalendarEventsFromCurrentDate();
                        var intent = new Intent(this, typeof(WorkoutsView));
                        intent.PutExtra("SaveWeeksPopup", true);
                        this.StartActivity(intent);
                    }
                });
            }
            else
            {
                Task.Run(() =>
                {
                    foreach (UserProgramWeeks item in programWeeks)
                    {
                        programWeekResult.Add(viewModel.SaveProgramWeeks(item));
                    }

                    if (SessionContext.CanAccessCalendar)
                    {
                        foreach (ProgramWeekEditModel item in programWeekResult)
                        {
                            AddWorkoutFromProgramToCalendar(item);
                        }
                    }
                }).ContinueWith(arg =>
                {
                    DismissPopup(null);
                    PopupHelper.DismissLoadingDialog(this);
                    var intent = new Intent(this, typeof(WorkoutsView));
                    intent.PutExtra("SaveWeeksPopup", false);
                    this.StartActivity(intent);
                });
            }
        }

        private void BtnPreviousWeek_Click(object sender, EventArgs e)
        {
            // Steps to the previous week, then refreshes the arrows, the label and the videos for
            // the new index. The index stays in range only because UpdateWeekButtonStates hides
            // arrows at the limits.
            viewModel.PresentedWeekNumber--;
            UpdateWeekButtonStates();
            UpdateWeekName();
            viewModel.ProgramVideos = viewModel.GetProgramVideos(viewModel.PresentedWeekNumber);
        }

        private void BtnNextWeek_Click(object sender, EventArgs e)
        {
            viewModel.PresentedWeekNumber++;
            UpdateWeekButtonStates();
            UpdateWeekName();
            viewModel.ProgramVideos = viewModel.GetProgramVideos(viewModel.PresentedWeekNumber);
        }

        private void DismissPopup(object sender)
        {
            // Reached from Cancel, from both save paths and from DismissMyProgramPopupMessage. It
            // unsubscribes both messages and closes the popup.
            messenger?.Unsubscribe<DismissMyProgramPopupMessage>(token);
            messenger?.Unsubscribe<SaveWeeksMyProgramPopupMessage>(token1);

            this.Finish();
        }

        private int GetCurrentWeek()
        {
            // Returns the WeekNumber of the first week flagged IsCurrent.
            var userWeek = viewModel.UserProgramModel.ProgramDetails.UserProgramWeeks.Where(week => week.IsCurrent).FirstOrDefault();
            return userWeek.WeekNumber;
        }

        private void UpdateWeekName()
        {
            // Converts the zero-based index for display, so index 0 shows "WEEK 1".
            tvWeekName.Text = $"WEEK {viewModel.PresentedWeekNumber + 1}";
        }

        private void UpdateWeekButtonStates()
        {
            var currentWeek = viewModel.GetCurrentWeekNumber();
            // The previous arrow is hidden on the first week and on any week not after the current
            // one. For example, with current week 3, index 2 (week 3) hides it and index 3 shows
            // it, so the user cannot browse back before the current week.
            if (viewModel.PresentedWeekNumber == 0 ||
                (viewModel.PresentedWeekNumber + 1) <= currentWeek)
            {
                btnPreviousWeek.Visibility = ViewStates.Invisible;
            }
            else
            {
                btnPreviousWeek.Visibility = ViewStates.Visible;
            }

            // The next arrow is hidden on the last index, ProgramWeekCount - 1.
            btnNextWeek.Visibility = viewModel.PresentedWeekNumber == viewModel.ProgramWeekCount - 1 ?
                ViewStates.Invisible : ViewStates.Visible;
        }
    }
}
