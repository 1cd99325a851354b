/*
 * Dialog-styled activity for editing one week of a workout program: it loads the program through
 * its view model, then builds two extra dialogs, a searchable list of workout videos and a delete
 * confirmation. Messenger messages drive both. PopupOpenedMessage sets the week and day context
 * and opens the list. DeleteConfirmMessage records which entry to remove and opens the
 * confirmation. Picking a video builds a new program entry and publishes it. Save runs vm.SaveWeek
 * in the background, copies server ids onto new entries and updates calendar events. Button
 * handlers follow the pause/resume cycle; subscriptions and dialogs are released in OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using OxyPlot.Xamarin.Android.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;

namespace FenveTro.Android.Views;

/// <summary>
/// NoHistory keeps the activity off the back stack, so navigating away and back does not return to
/// this popup.
/// </summary>
[Activity(Label = "DORVEFEN YOGA", Theme = "@style/CustomDialogTheme", NoHistory = true)]
public class WorkoutsWeekPopupView : BaseOActivity, IRecyclerViewItemClickListener
{
    private Button btnCancel;
    private Button btnSave;
    private Button btnClose;
    private MvxSubscriptionToken _token;
    readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
    /// <summary>
    /// Hosts the inflated workout list. PopupOpenedMessage shows it; picking a workout or pressing
    /// close dismisses it.
    /// </summary>
    private Dialog builderSingle;
    private WorkoutsWeekPopupViewModel vm;
    private DialogListAdapter arrayAdapter;
    /// <summary>
    /// Along with weekId, weekNumber and programCreatedOn, this is overwritten by every
    /// PopupOpenedMessage; workoutList_ItemClick reads day, weekId and programCreatedOn to build
    /// the new entry.
    /// </summary>
    private int day;
    private int weekId;
    private int weekNumber;
    private DateTime programCreatedOn;
    private AndroidX.RecyclerView.Widget.RecyclerView workoutList;
    private MvxSubscriptionToken _token2;
    private Dialog builderDelete;
    private View deleteView;
    private ImageButton btnYes;
    private ImageButton btnNo;
    /// <summary>
    /// These four fields are set by OpenPopup and read by btnYes_Click; a null workoutId means the
    /// entry is matched by video id, otherwise by workout id.
    /// </summary>
    private int videoToDelete;
    private int videoToDeleteDay;
    private int videoToDeleteWeek;
    private int? workoutId;
    /// <summary>
    /// ShowErrorDialog builds this only when it is null, while the save-failure paths always
    /// replace it with a new builder.
    /// </summary>
    private AlertDialog.Builder errorDialog;
    private SearchView searchView;
    public IDatabaseService DBService { get; set; }
    private IMvxMessenger _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
    protected override void OnCreate(Bundle bundle)
    {
        base.OnCreate(bundle);
        // When the app is not initialized, the app is restarted and no views are looked up, so the
        // button fields stay null; the null checks in OnResume, OnPause and OnDestroy rely on
        // this.
        if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
        {
            AppRestartHelper.RestartApp(this);
        }
        else if (!DownloadSupport.IsNetworkAvailable(this))
        {
            // Offline, setup is skipped too, and the dialog's OK button finishes the activity.
            ShowErrorDialog(GetString(Resource.String.internetTimeout), GetString(Resource.String.connectAndTryAgain));
        }
        else
        {
            // Window features must be requested before SetContentView, so this order is required.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetFinishOnTouchOutside(false);
            SetContentView(Resource.Layout.worokutWeekPopup);

            //Get the Display Metrics if the Window
            DisplayMetrics metrics = Resources.DisplayMetrics;

            //Get the window's layout and modify it
            WindowManagerLayoutParams parames = Window.Attributes;
            // On a 1080x1920 display the window becomes 1820 pixels high and (1080*3)/4 = 810
            // wide, offset 20 pixels horizontally.
            parames.X = 20;
            parames.Height = metrics.HeightPixels - 100;
            parames.Width = (metrics.WidthPixels * 3) / 4;

            Window.Attributes = parames; //Set the window's layout after you have modified that.

            CorrectMvxRecyclerView mvxRecyclerView = FindViewById<CorrectMvxRecyclerView>(Resource.Id.ProgramWorkoutsMain);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            btnSave = FindViewById<Button>(Resource.Id.btnSave);
            // Orientation 1 is the vertical orientation of LinearLayoutManager.
            mvxRecyclerView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = 1 });
            mvxRecyclerView.SetScrollContainer(false);
            // Inflated without a parent because it becomes the content of builderSingle, not of
            // the activity.
            View view = LayoutInflater.Inflate(Resource.Layout.worokutWeekPopupList, null, false);
            // InSampleSize 1 decodes at full size and InScaled false skips density scaling; both
            // background bitmaps below reuse these options.
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InSampleSize = 1,
                InScaled = false
            };

            workoutList = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.WorkoutWeek_WorkoutsList);
            searchView = view.FindViewById<SearchView>(Resource.Id.WorkoutWeek_SearchView);
            searchView.QueryTextChange += SearchView_QueryTextChange;
            // On TV the search field's inner text box is found by its framework id, and clicking
            // it opens the soft keyboard explicitly.
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
            {
                int resourceID = searchView.Context.Resources
                .GetIdentifier("android:id/search_src_text", null, null);
                EditText etSearchPlate = (EditText)searchView.FindViewById(resourceID);
                etSearchPlate.Click += delegate (object obj, EventArgs args)
                {
                    LayoutMethods.ShowSoftInput(this, etSearchPlate);
                };
            }

            vm = (WorkoutsWeekPopupViewModel)ViewModel;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // ContinueWith also runs when loading fails; success is judged by vm.HasException, and
            // RunOnUiThread moves the UI work off the continuation's thread.
            vm.GetMyProgram().ContinueWith(task => RunOnUiThread(() =>
            {
                PopupHelper.DismissLoadingDialog(this);
                if (vm.HasException)
                {
                    // An expired session logs out, clears the security context and finishes, then
                    // still falls through to the error message below.
                    if (SessionContext.HasExpectationFailed)
                    {
                        vm.Logout();
                        SecurityContext.Clear();
                        this.Finish();
                    }
                    ErrorHandling.ShowErrorMessage("PopupWeek", this, true);
                }
                else
                {
                    // This activity is the click listener, so taps reach OnItemClick and then
                    // workoutList_ItemClick.
                    arrayAdapter = new DialogListAdapter(this, vm.Videos, workoutList);
                    arrayAdapter.SetRecyclerViewItemClickListener(this);
                    workoutList.SetLayoutManager(new LinearLayoutManager(this));
                    workoutList.SetAdapter(arrayAdapter);
                }
            }));

            // Main-thread subscriptions let OnVisibilityChange and OpenPopup show dialogs
            // directly.
            _token = messenger.SubscribeOnMainThread<PopupOpenedMessage>(OnVisibilityChange);

            _token2 = messenger.SubscribeOnMainThread<DeleteConfirmMessage>(OpenPopup);

            builderSingle = new Dialog(this, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);

            RelativeLayout bg = view.FindViewById<RelativeLayout>(Resource.Id.WorkoutsMainPopupWindow);
            TextView pleaseAddExerciseText = view.FindViewById<TextView>(Resource.Id.WorkoutWeek_PleaseAddExerciseText);

            pleaseAddExerciseText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            pleaseAddExerciseText.SetTextColor(Color.ParseColor("#f1511a"));
            btnClose = view.FindViewById<Button>(Resource.Id.btnClose);
            using (var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.bg_program_popup_bld_main, options))
            {
                using (Drawable d = new BitmapDrawable(Resources, bitmap))
                {
                    bg.Background = d;
                }
            }

            builderSingle.SetContentView(view);
            builderSingle.Window.SetBackgroundDrawableResource(Resource.Color.color_clear);

            // The list dialog is sized to 85% of the display, for example 918 pixels on a
            // 1080-pixel-wide screen.
            builderSingle.Window.Attributes.Width = (int)(WindowManager.DefaultDisplay.Width * .85);
            builderSingle.Window.Attributes.Height = (int)(WindowManager.DefaultDisplay.Height * .85);

            builderDelete = new Dialog(this, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            deleteView = LayoutInflater.Inflate(Resource.Layout.alert_delete_tmpl, null);
            TextView deleteSureText = deleteView.FindViewById<TextView>(Resource.Id.deleteAlertText);
            deleteSureText.Text = "ARE YOU SURE YOU WANT\nTO DELETE THIS WORKOUT?";
            deleteSureText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnYes = deleteView.FindViewById<ImageButton>(Resource.Id.buttonYes);
            btnNo = deleteView.FindViewById<ImageButton>(Resource.Id.buttonNo);
            // Yes and No are wired once here and unwired in OnDestroy, unlike the buttons handled
            // in OnResume and OnPause.
            btnYes.Click += btnYes_Click;
            btnNo.Click += btnNo_Click;

            RelativeLayout deleteBg = deleteView.FindViewById<RelativeLayout>(Resource.Id.deleteMainPopupWindow);
            using (var deleteBitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.bg_delete_popup_bld_main, options))
            {
                using (Drawable d = new BitmapDrawable(Resources, deleteBitmap))
                {
                    deleteBg.Background = d;
                }
            }


            // A 320x130 dp box in pixels: at density 2.0 that is 640x260.
            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams((int)(320 * Resources.DisplayMetrics.Density), (int)(130 * Resources.DisplayMetrics.Density));
            builderDelete.SetContentView(deleteView, layoutParams);
            builderDelete.Window.SetBackgroundDrawableResource(Resource.Color.color_clear);

        }
    }

    /// <summary>
    /// The search text is upper-cased into the view model, and the list gets a fresh adapter over
    /// vm.VideosFiltered with the click listener set again.
    /// </summary>
    private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
    {
        vm.SearchStringForWorkouts = e.NewText.ToUpper();
        arrayAdapter = new DialogListAdapter(this, vm.VideosFiltered, workoutList);
        workoutList.SetAdapter(arrayAdapter);
        workoutList.SetLayoutManager(new LinearLayoutManager(this));
        arrayAdapter.SetRecyclerViewItemClickListener(this);
        vm.VideosFiltered.Clear();
    }

    private void btnNo_Click(object sender, EventArgs e)
    {
        builderDelete.Dismiss();
    }

    /// <summary>
    /// Finds the entry in the selected week that OpenPopup recorded and runs its DeleteVideo
    /// command.
    /// </summary>
    private void btnYes_Click(object sender, EventArgs e)
    {

        UserProgramVideos program;
        if (workoutId == null)
        {
            program = vm.SelectedWeek.UserProgramVideosList.FirstOrDefault(x => x.VideoId == videoToDelete && x.DayNumber == videoToDeleteDay && x.UserProgramWeekId == videoToDeleteWeek);
        }
        else
        {
            program = vm.SelectedWeek.UserProgramVideosList.FirstOrDefault(x => x.WorkoutId == workoutId && x.DayNumber == videoToDeleteDay && x.UserProgramWeekId == videoToDeleteWeek);
            // An entry matched by workout id with no video id gets -1, so VideoId holds a value
            // before the delete command runs.
            if (program != null && program.VideoId == null)
            {
                program.VideoId = -1;
            }
        }

        // When nothing matched or the name is null, the click is logged as "Custom Workout".
        analyticsService.LogClick("MyProgramDeleteWorkoutButton", program?.VideoName ?? "Custom Workout");

        // If no entry matches, the confirmation stays open.
        if (program != null)
        {
            program.DeleteVideo.Execute();
            builderDelete.Dismiss();
        }
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
        builderSingle.Dismiss();
    }

    /// <summary>
    /// The week context is stored from every message, including the closed one OnDestroy sends; the
    /// list opens only when IsOpen is set, and a failure to show is written to the console.
    /// </summary>
    private void OnVisibilityChange(PopupOpenedMessage obj)
    {
        weekNumber = obj.WeekNumber;
        programCreatedOn = obj.ProgramCreatedOn;
        weekId = obj.WeekId;
        day = obj.Day;
        if (obj.IsOpen)
        {
            try
            {
                builderSingle.Show();
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        Finish();
    }

    /// <summary>
    /// Wired in OnResume; opens a new instance of this view model's view and finishes the current
    /// one.
    /// </summary>
    private async void ErrorHandling_Refresh(object sender, bool isTransactional)
    {
        await NavigateTo<WorkoutsWeekPopupViewModel>(true);
        Finish();
    }

    /// <summary>
    /// The tapped row's adapter id is looked up in the full vm.Videos, so this works for filtered
    /// lists too. Example: day 2 has three entries, one of them Skipped, so the new entry gets
    /// ordinal 2. Id 0 marks it as new, which btnSave_Click uses to copy server ids. The entry is
    /// not stored here; it is published in ShouldUpdateViewMesage. UserProgramDays is indexed by
    /// day, so day must be a valid index.
    /// </summary>
    private void workoutList_ItemClick(int position)
    {
        VideoResult video = vm.Videos.FirstOrDefault(x => x.Id == arrayAdapter.GetItemId(position));
        int ordinal = vm.SelectedWeek.UserProgramVideosList.Count(x => x.DayNumber == day && x.CompletionStatus != WorkoutCompletionStatusEnum.Skipped);

        UserProgramDays tempDay = vm.SelectedWeek.UserProgramDays[day];
        UserProgramVideos program = new()
        {
            Id = 0,
            UserProgramDays = tempDay,
            Ordinal = ordinal,
            DayNumber = day,
            VideoId = video.Id,
            UserProgramWeekId = weekId,
            VideoName = video.Title,
            CompletionStatus = WorkoutCompletionStatusEnum.Ready,
            CreatedOn = programCreatedOn,
            IsWeeklyGuide = video.IsWeeklyGuide
        };
        analyticsService.LogClick("MyProgramAddWorkoutButton", program.VideoName);
        _messenger.Publish(new ShouldUpdateViewMesage(this, program));

        builderSingle.Dismiss();
    }

    /// <summary>
    /// SaveWeek runs on a background task and returns null on failure. The default calendars are
    /// read beforehand, and whether any exist picks which branch follows.
    /// </summary>
    private async void btnSave_Click(object sender, EventArgs e)
    {
        PopupHelper.ShowLoadingDialog(this, "Saving");
        analyticsService.LogClick("EditProgramSaveButton", null);

        ProgramWeekEditModel result = null;
        Session.FromSelection = true;
        DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();
        List<DefaultCalendar> defaultSelectedCalendar = DBService.GetItems<DefaultCalendar>();
        await Task.Run(() => result = vm.SaveWeek());
        // With no default calendar stored, new entries with Id 0 take their server Id, and
        // calendar events from today on are removed.
        if (defaultSelectedCalendar.Count == 0)
        {
            RunOnUiThread(() =>
            {
                PopupHelper.DismissLoadingDialog(this);
                if (result != null)
                {
                    // A new, non-skipped entry takes the id of the result item with the same day,
                    // ordinal and video id; if several match, the last one wins.
                    foreach (var item in vm.SelectedWeek.UserProgramVideosList)
                    {
                        if (item.Id == 0 && item.CompletionStatus != WorkoutCompletionStatusEnum.Skipped)
                        {
                            foreach (var itm in result.VideoList.Where(x => x.Day == item.DayNumber && x.Ordinal == item.Ordinal && x.VideoId == item.VideoId))
                            {
                                item.Id = itm.Id;
                            }
                        }
                    }
                    // With calendar access, calendar events are removed and MyProgramView opens
                    // with SaveWeeksPopup true; the activity finishes either way.
                    if (SessionContext.CanAccessCalendar)
                    {
                        RemoveAllCalendarEventsFromStartingToday();
                        RemoveCalendarEventsFromCurrentDate();
                        Intent intent = new(this, typeof(MyProgramView));
                        intent.PutExtra("SaveWeeksPopup", true);
                        StartActivity(intent);
                    }
                    Finish();
                }
                else
                {
                    errorDialog = new AlertDialog.Builder(this, Resource.Style.My_ErrorDialog);
                    errorDialog.SetTitle("My Program");
                    errorDialog.SetMessage("Could not save program changes.\nMake sure you are connected to the internet and try again.");
                    errorDialog.SetPositiveButton("Ok", delegate(object send, DialogClickEventArgs de)
                    {
                    });
                    // The IsFinishing check keeps a dialog from being shown for an activity that
                    // is closing.
                    if (!IsFinishing) errorDialog.Show();
                }
            });
        }
        else
        {
            // The same id copy as the other branch, but the saved workouts are then added to the
            // calendar and SaveWeeksPopup is false.
            RunOnUiThread(() =>
            {
                if (result != null)
                {
                    foreach (var item in vm.SelectedWeek.UserProgramVideosList)
                    {
                        if (item.Id == 0 && item.CompletionStatus != WorkoutCompletionStatusEnum.Skipped)
                        {
                            foreach (var itm in result.VideoList.Where(x => x.Day == item.DayNumber && x.Ordinal == item.Ordinal && x.VideoId == item.VideoId))
                            {
                                item.Id = itm.Id;
                            }
                        }
                    }
                    PopupHelper.DismissLoadingDialog(this);
                    if (SessionContext.CanAccessCalendar)
                    {
                        AddWorkoutFromProgramToCalendar(result);
                        Intent intent = new(this, typeof(MyProgramView));
                        intent.PutExtra("SaveWeeksPopup", false);
                        StartActivity(intent);
                    }
                    Finish();
                }
                else
                {
                    PopupHelper.DismissLoadingDialog(this);
                    errorDialog = new AlertDialog.Builder(this, Resource.Style.My_ErrorDialog);
                    errorDialog.SetTitle("My Program");
                    errorDialog.SetMessage("Could not save program changes.\nMake sure you are connected to the internet and try again.");
                    errorDialog.SetPositiveButton("Ok", delegate(object send, DialogClickEventArgs de)
                    {
                    });
                    if (!IsFinishing) errorDialog.Show();
                }
            });
        }
    }

    /// <summary>
    /// The OK button finishes the activity; showing goes through RunOnUiThread and is skipped while
    /// finishing.
    /// </summary>
    private void ShowErrorDialog(string errorTitle, string errorMessage)
    {
        if (errorDialog == null)
        {
            errorDialog = new AlertDialog.Builder(this, Resource.Style.My_AlertDialogTheme);
            errorDialog.SetTitle(errorTitle);
            errorDialog.SetMessage(errorMessage);
            errorDialog.SetPositiveButton("OK", (ss, ee) =>
            {
                Finish();
            });
        }
        if (!IsFinishing)
            RunOnUiThread(() => errorDialog.Show());
    }

    /// <summary>
    /// Stores which entry to delete before showing the confirmation that btnYes_Click acts on.
    /// </summary>
    private void OpenPopup(DeleteConfirmMessage obj)
    {
        videoToDelete = obj.VideoId;
        videoToDeleteDay = obj.Day;
        videoToDeleteWeek = obj.WeekId;
        workoutId = obj.WorkoutId;
        builderDelete.Show();
    }

    /// <summary>
    /// Paired with OnResume, so each button handler is attached only while the activity is resumed;
    /// the null checks cover the restart and offline paths.
    /// </summary>
    protected override void OnPause()
    {
        base.OnPause();
        if (btnCancel != null)
        {
            btnCancel.Click -= btnCancel_Click;
        }

        if (btnSave != null)
        {
            btnSave.Click -= btnSave_Click;
        }

        if (btnClose != null)
        {
            btnClose.Click -= btnClose_Click;
        }
        ErrorHandling.Refresh -= ErrorHandling_Refresh;
    }

    protected override void OnResume()
    {
        base.OnResume();
        if (btnCancel != null)
        {
            btnCancel.Click += btnCancel_Click;
        }

        if (btnSave != null)
        {
            btnSave.Click += btnSave_Click;
        }

        if (btnClose != null)
        {
            btnClose.Click += btnClose_Click;
        }
        ErrorHandling.Refresh += ErrorHandling_Refresh;
    }

    /// <summary>
    /// The closed PopupOpenedMessage carries zero ids and the current time to other subscribers.
    /// Then both subscriptions are dropped and the dialogs and the error builder are disposed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new PopupOpenedMessage(this, false, 0, 0, DateTime.Now));
        if (_token != null)
        {
            _messenger.Unsubscribe<PopupOpenedMessage>(_token);
        }
        if (_token2 != null)
        {
            _messenger.Unsubscribe<DeleteConfirmMessage>(_token2);
        }

        _messenger = null;

        if (btnYes != null)
        {
            btnYes.Click -= btnYes_Click;
        }

        if (btnNo != null)
        {
            btnNo.Click -= btnNo_Click;
        }
        builderDelete?.Dispose();
        builderSingle?.Dispose();
        errorDialog?.Dispose();
    }

    /// <summary>
    /// The adapter type is ignored; only the position is passed on.
    /// </summary>
    public void OnItemClick(AdapterTypes adapterType, int position)
    {
        workoutList_ItemClick(position);
    }
}
