/*
 * Shows the user's training program as a horizontally scrolling row of week columns, each holding
 * a draggable list of workout videos. OnCreate loads the program through the view model, then
 * stops early for an unsupported app version, a load error or a finished program, and otherwise
 * builds the week columns in RefillMyProgram and offers a one-time info dialog. Messenger
 * subscriptions made in OnCreate feed popup state, alerts, closing and calendar drag-drop into the
 * screen, and OnDestroy releases them. RefillMyProgram either rebuilds every week or refreshes
 * only the week whose popup was opened, chosen by openWeekBtnTag, and OnGlobalLayout then scrolls
 * once to the current week.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Devices;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [Activity(Label = "My Program", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class MyProgramView : BaseOActivity, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private MyProgramViewModel viewModel;
        private IMvxMessenger _messenger;
        private MvxSubscriptionToken _token;
        private MvxSubscriptionToken _token2;
        private MvxSubscriptionToken _token4;
        private MvxSubscriptionToken _token5;
        public static HorizontalScrollView scrollView;
        private RelativeLayout weeksLayout;
        private IDatabaseService DBService { get; set; }
        private ImageView imgFitnessLevel;
        private Bitmap bitmap;
        /// <summary>
        /// While true, ScrollView_Touch marks scroll view touches as handled, so the weeks row does
        /// not scroll during a drag.
        /// </summary>
        public static bool IsOnDragDrop = false;
        /// <summary>
        /// Cleared by the next touch on the scroll view.
        /// </summary>
        public static bool IsDragOccured = false;
        private bool isPopupOpen;
        private bool isLoaded;
        /// <summary>
        /// Week number of the current week. RefillMyProgram resets it to 1, so if no week is
        /// current, OnGlobalLayout does not scroll.
        /// </summary>
        private int currentWeekNumber = 0;
        /// <summary>
        /// Day and video id from the last handled drag-drop result, so repeated messages for the
        /// same video are ignored.
        /// </summary>
        private int day;
        private int userProgramVideoId;
        /// <summary>
        /// Id of the week whose popup was opened, and that week's child index in weeksLayout. A
        /// non-zero id makes RefillMyProgram refresh only that week instead of rebuilding all of
        /// them.
        /// </summary>
        private int openWeekBtnTag;
        private int openWeekIndexTag;
        /// <summary>
        /// Limits the automatic scroll to the current week to the first layout pass after loading.
        /// </summary>
        private bool initialLoadScroll = true;
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // If the application object was not initialised, the app is restarted and none of the
            // setup below runs.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();
            SetContentView(Resource.Layout.activity_my_program);
            PopupHelper.ShowLoadingDialog(this, "Loading");
            analyticsService.LogScreen("MyProgram");
            // Load all the launcher main screen elements
            CustomAdapter.SelectedMenu = 1;
            scrollView = FindViewById<HorizontalScrollView>(Resource.Id.scrollView1);
            weeksLayout = FindViewById<RelativeLayout>(Resource.Id.weeksLayout);
            // Layout callbacks let OnGlobalLayout scroll to the current week once the week columns
            // have been measured.
            scrollView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            TextView txtHeader = FindViewById<TextView>(Resource.Id.txt_Heading_Text);
            txtHeader.SetTextColor(Color.Black);
            txtHeader.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);//set custom font
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _token = _messenger.SubscribeOnMainThread<AlertMessage>(OnAlert);
            _token2 = _messenger.SubscribeOnMainThread<PopupOpenedMessage>(PopupStatusChange);
            _token4 = _messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);
            // Subscribes only when no token is held; OnDestroy sets the token back to null.
            _token5 ??= _messenger.SubscribeOnMainThread<ProcessCalendarDragDropMessage>(ProcessCalendarDragDrop);
            imgFitnessLevel = FindViewById<ImageView>(Resource.Id.img_fitness_level);
            viewModel = (MyProgramViewModel)this.ViewModel;
            // OnCreate is async void, so the lifecycle carries on while the program loads, and the
            // checks below run only after the load completes.
            await viewModel.GetMyProgramAsync();//Wait until user program is loaded

            if (!SessionContext.IsAppVersionSupported)
            {
                PopupHelper.DismissLoadingDialog(this);
                TriggerLogout(); // ensure logout triggered
                Finish();
                return;
            }

            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.ShowRecommendVersionDialog(this, null);
            }
            // An expectation failure logs the user out and clears the security context; any other
            // error shows the shared error message.
            if (viewModel.HasException)
            {
                PopupHelper.DismissLoadingDialog(this);
                if (SessionContext.HasExpectationFailed)
                {
                    await viewModel.Logout();
                    SecurityContext.Clear();
                    Finish();
                }
                else
                {
                    ErrorHandling.ShowErrorMessage("MyProgram", this, true);
                }
                return;
            }

            // A completed program opens the dashboard instead. Without network the loading dialog
            // is dismissed and no week columns are built, but the info dialog still runs.
            if (viewModel.UserProgramModel is { IsProgramCompleted: true })
            {
                SecurityContext.IsProgramFinished = true;
                PopupHelper.DismissLoadingDialog(this);
                viewModel.ShowDashboardCommand.Execute();
                Finish();
                return;
            }
            else if (DownloadSupport.IsNetworkAvailable(this))
                RefillMyProgram();
            else
                PopupHelper.DismissLoadingDialog(this);
            ShowInfoDialog();
        }

        protected override async void OnResume()
        {
            base.OnResume();

            // When this screen is reopened from the edit-weeks popup and no calendar events are
            // stored, the whole program is added to the calendar.
            var allEvents = DBService.GetItems<CalendarEvent>();
            bool cameFromEditWeek = Intent.GetBooleanExtra("SaveWeeksPopup", false);
            if (cameFromEditWeek && allEvents.Count == 0)
            {
                AddWholeProgramToCalendar();
            }
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout(); // ensure logout triggered
                Finish();
                return;
            }

            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.ShowRecommendVersionDialog(this, null);
            }
            // The Click and Refresh handlers attached here are detached in OnPause.
            scrollView.Touch += ScrollView_Touch;
            imgFitnessLevel.Click += ImgFitnessLevel_Click;
            // Session.FromSelection is cleared only after a successful reload, so after a failure
            // the reload is tried again on the next resume.
            if (Session.FromSelection) //If user changed his selection
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                await viewModel.GetMyProgramAsync();//Wait until user program is loaded
                if (!viewModel.HasException)
                {
                    Toast.MakeText(this, GetString(Resource.String.MyProgramLoaded), ToastLength.Long).Show();
                }
                if (viewModel.HasException)
                {
                    PopupHelper.DismissLoadingDialog(this);
                    if (SessionContext.HasExpectationFailed)
                    {
                        await viewModel.Logout();
                        SecurityContext.Clear();
                        Finish();
                    }
                    else
                    {
                        ErrorHandling.ShowErrorMessage("MyProgram", this, true);
                    }
                    return;
                }
                Session.FromSelection = false;
                RefillMyProgram();
            }

            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }
        /// <summary>
        /// Consuming the touch while a drag is running keeps the horizontal scroll from competing
        /// with the drag gesture.
        /// </summary>
        private void ScrollView_Touch(object sender, View.TouchEventArgs e)
        {

            e.Handled = IsOnDragDrop;
            if (IsDragOccured)
            {
                IsDragOccured = false;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (imgFitnessLevel != null)
                imgFitnessLevel.Click -= ImgFitnessLevel_Click;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }
        /// <summary>
        /// Releases the drag icon bitmap shared by all week cells, tears down the week views and
        /// unsubscribes every messenger token taken in OnCreate.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // dispose bitmap
            bitmap?.Dispose();
            // remove all weekLayout layout
            weeksLayout?.RemoveAllViews();
            // dispose weeksLayout
            weeksLayout?.Dispose();
            weeksLayout = null;

            if (_token is not null) _messenger?.Unsubscribe<AlertMessage>(_token);
            if (_token2 is not null) _messenger?.Unsubscribe<PopupOpenedMessage>(_token2);
            if (_token4 is not null) _messenger?.Unsubscribe<CloseSessionMessage>(_token4);
            if (_token5 is not null) _messenger?.Unsubscribe<ProcessCalendarDragDropMessage>(_token5);
            _token5 = null;
        }

        /// <summary>
        /// Opens a fresh My Program screen and finishes this one, so the retry reloads everything
        /// from scratch.
        /// </summary>
        private async void ErrorHandling_Refresh(object sender, bool e)
        {
            await NavigateTo<MyProgramViewModel>();
            Finish();
        }
        /// <summary>
        /// Needs network. It clears both open-week tags, so the next RefillMyProgram rebuilds every
        /// week after the selection changes.
        /// </summary>
        private void ImgFitnessLevel_Click(object sender, EventArgs e)
        {
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.Alert), GetString(Resource.String.NetworkAccessRequired), "OK");
                return;
            }
            openWeekBtnTag = 0;
            openWeekIndexTag = 0;
            viewModel.ShowProgramSelection();
        }
        /// <summary>
        /// Ignored while a popup is open. The week id and index come from the tags that
        /// RefillMyProgram set on each week's button, and PopupStatusChange clears isPopupOpen when
        /// the popup closes.
        /// </summary>
        private void OpenWeek_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (!isPopupOpen)
            {
                openWeekBtnTag = Convert.ToInt32(btn.GetTag(Resource.String.tagOpenWeekBtnTag));
                openWeekIndexTag = Convert.ToInt32(btn.GetTag(Resource.String.tagOpenWeekIndexTag));
                isPopupOpen = true;
                viewModel.OpenPopup(Convert.ToInt32(btn.GetTag(Resource.String.tagOpenWeekBtnTag)));
            }
        }
        /// <summary>
        /// Logs a click for each popup message, whether it reports opening or closing.
        /// </summary>
        private void PopupStatusChange(PopupOpenedMessage obj)
        {
            analyticsService.LogClick("NewProgramButton");
            isPopupOpen = obj.IsOpen;
        }
        /// <summary>
        /// Scrolls to the start of the current week column. For example, on a normal-size screen
        /// with 300 dp per week, week 3 and density 2, the target is (3-1)*300*2 = 1200 px.
        /// </summary>
        public void OnGlobalLayout()
        {
            if (initialLoadScroll && currentWeekNumber > 1 && isLoaded)
            {
                // These per-week widths match the ones RefillMyProgram uses for column margins, so
                // the scroll lands on a column's left edge.
                var myPaddingHorizontal = Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeXlarge ? 500 :
                                          Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeNormal ? 300 :
                                          400;
                initialLoadScroll = false;
                scrollView.SmoothScrollTo(
                    (int)((currentWeekNumber - 1) * myPaddingHorizontal * Resources.DisplayMetrics.Density), 0);
            }
        }
        private void CloseThis(CloseSessionMessage obj)
        {
            // Only a close message for the reflection program role finishes this screen.
            if (obj.UserRoleType == (int)UserRoles.ReflectionProgram) Finish();
        }
        private void ProcessCalendarDragDrop(ProcessCalendarDragDropMessage obj)
        {
            // Only the first added video is compared. A message whose first video has the same day
            // and id as the last handled one is skipped, so the same workout is not added to the
            // calendar twice.
            if (obj.Result.AddedVideoList.Count != 0
                && (day != obj.Result.AddedVideoList[0].Day
                    || userProgramVideoId != obj.Result.AddedVideoList[0].Id))
            {
                day = obj.Result.AddedVideoList[0].Day;
                userProgramVideoId = obj.Result.AddedVideoList[0].Id;
                AddWorkoutFromProgramToCalendar(obj.Result);
            }

        }
        private void OnAlert(AlertMessage obj)
        {
            if (!string.IsNullOrEmpty(obj.UserRoleType))
            {
                // The message's UserRoleType text is lowercased and inserted into the
                // workout-removed message.
                PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.WorkoutRemoveMsg), obj.UserRoleType.ToLower()), "OK");
            }
        }

        /// <summary>
        /// Fills weeksLayout from viewModel.UserProgramModel and returns at once if the layout is
        /// already gone. In refresh mode it replaces one week's list adapter; otherwise it removes
        /// all week views and inflates one cell per week.
        /// </summary>
        private void RefillMyProgram()
        {
            var program = viewModel.UserProgramModel;
            if (weeksLayout == null)
                return;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // Text colour used to highlight the current week's title.
            var col = Color.ParseColor("#f1511a");
            currentWeekNumber = 1;
            var converter = new CurrentWeekValueConverter();
            if (openWeekBtnTag != 0)
            {
                var model = program.ProgramDetails.UserProgramWeeks.FirstOrDefault(x => x.Id == openWeekBtnTag);
                // Finds the week by its child index, which is valid because a full rebuild adds
                // weeks in WeekNumber order at indexes 0, 1, 2 and so on.
                var layout = weeksLayout.GetChildAt(openWeekIndexTag);
                var txtWeek = layout.FindViewById<TextView>(Resource.Id.txt_week);
                var lstList = layout.FindViewById<DraggableListView>(Resource.Id.lst_wrokouts);
                var strList = new List<UserProgramVideos>();
                // The week's videos from all its days are flattened into one list for the adapter.
                foreach (var vi in model.UserProgramDays)
                {
                    strList.AddRange(vi.UserProgramVideos);
                }

                lstList.Adapter = new DraggableListAdapter(this, strList, FenveTro.MVVM.Enums.UserTagOrderFor.UserProgramDays, null, viewModel);

                // Here the converter decides whether the refreshed week is current, while a full
                // rebuild reads item.IsCurrent instead.
                var isCurrent = (bool)converter.Convert(model.Id, typeof(Button), model, CultureInfo.CurrentCulture);
                if (isCurrent)
                {
                    currentWeekNumber = model.WeekNumber;
                    txtWeek.SetTextColor(col);
                }
                // Only the id is cleared, so the next call does a full rebuild; the stale index is
                // overwritten on the next week click.
                openWeekBtnTag = 0;
            }
            else
            {
                weeksLayout?.RemoveAllViews();

                var myPaddingHorizontal = Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeXlarge ? 500 :
                                          Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeNormal ? 300 :
                                          400;

                // A sample size of 8 decodes the drag icon at an eighth of its width and height.
                // The single bitmap is shared by every week cell.
                var options = new BitmapFactory.Options
                {
                    InSampleSize = 8
                };
                bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.icon_drag_drop, options);
                // Sorting by WeekNumber makes each week's position match its tag, its child index
                // and its left margin.
                var weeks = program.ProgramDetails.UserProgramWeeks.OrderBy(x => x.WeekNumber).ToList();
                var layoutParams = weeksLayout.LayoutParameters;
                // The container is sized to hold every column. For example, 10 weeks at 300 dp
                // with density 2 gives 6000 px.
                layoutParams.Width = (int)(weeks.Count * myPaddingHorizontal * Resources.DisplayMetrics.Density);
                weeksLayout.LayoutParameters = layoutParams;
                var isEditValueConverter = new IsEditableValueConverter();
                var density = Resources.DisplayMetrics.Density;
                // Zero-based position of the week, stored on its button as the child index and
                // used to place its column.
                int tag = 0;
                foreach (var week in weeks)
                {
                    var item = week;
                    //Inflate and populate the week Layout
                    View view = this.BindingInflate(Resource.Layout.cell_myprogram, null);
                    TextView txtWeek = view.FindViewById<TextView>(Resource.Id.txt_week);
                    DraggableListView lstList = view.FindViewById<DraggableListView>(Resource.Id.lst_wrokouts);
                    ImageView imgDragDrop = view.FindViewById<ImageView>(Resource.Id.img_drag_drop);
                    Button buttonCell = view.FindViewById<Button>(Resource.Id.cellButton);
                    buttonCell.SetTag(Resource.String.tagOpenWeekBtnTag, item.Id);
                    buttonCell.SetTag(Resource.String.tagOpenWeekIndexTag, tag);
                    // A passed week's button is disabled, hidden and gets no click handler, so it
                    // cannot be edited.
                    var isEditable = !item.IsPassed;
                    var isCurrent = item.IsCurrent;
                    buttonCell.Enabled = isEditable;
                    if (!isEditable)
                    {
                        buttonCell.Visibility = ViewStates.Invisible;
                    }
                    if (buttonCell.Enabled)
                    {
                        buttonCell.Click += OpenWeek_Click;
                    }
                    if (isCurrent)
                    {
                        currentWeekNumber = item.WeekNumber;
                        txtWeek.SetTextColor(col);
                    }
                    txtWeek.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);//set custom font
                    txtWeek.Text = item.WeekAsString;
                    lstList.Adapter = new DraggableListAdapter(this, item.UserProgramVideosList, FenveTro.MVVM.Enums.UserTagOrderFor.UserProgramDays, null, viewModel);
                    // On TV devices, clicking a list item opens that workout's details.
                    if (DeviceInfo.Idiom == DeviceIdiom.TV)
                    {
                        lstList.ItemClick += List_ItemClick;
                    }

                    imgDragDrop.SetImageBitmap(bitmap);
                    weeksLayout.AddView(view);
                    ViewGroup.MarginLayoutParams temp = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
                    // Columns are placed by left margin inside the RelativeLayout. For example,
                    // tag 2 at 400 dp with density 1.5 gives a margin of 1200 px.
                    temp.LeftMargin = (int)(tag * myPaddingHorizontal * density);
                    view.LayoutParameters = temp;
                    tag++;
                }
            }
            // Allows OnGlobalLayout to do its one-time scroll now that the columns exist.
            isLoaded = true;
            PopupHelper.DismissLoadingDialog(this);
        }

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var adapter = (DraggableListAdapter)((DraggableListView)sender).Adapter;
            // The item is taken from the adapter's Items at the clicked position, so it assumes
            // the list rows are in the same order as Items.
            var item = adapter.Items.Cast<UserProgramVideos>().ToList()[e.Position];
            FenveTro.Android.Adapters.MyProgramListViewHolder.ShowWorkoutDetail(item);
        }

        private async void ShowInfoDialog()
        {
            // A local preference is checked first, then the view model's seen-state is checked on
            // a background thread. The preference is set to true before the dialog is shown, so
            // this device never shows it again, even if it is not closed with the button.
            var preference = GetSharedPreferences("fenvetro", FileCreationMode.Private);
            var isMyProgramInfoShown = preference.GetBoolean("ismyprograminfoshown", false);
            if (isMyProgramInfoShown) return;
            var myProgramInfoViewModel = new MyProgramInfoViewModel();
            var isPopupShownBefore = await Task.Run(() => myProgramInfoViewModel.IsPopupSeen());
            var prefEditor = preference.Edit();
            prefEditor.PutBoolean("ismyprograminfoshown", true);
            prefEditor.Commit();
            if (isPopupShownBefore) return;
            var dialogInfo = PopupHelper.ShowCustomDialog(this, Resource.Layout.dialog_my_program_info, false);
            var closeButton = dialogInfo.FindViewById<Button>(Resource.Id.cancelBtn);
            // Closing with the button records the popup as seen without waiting for the result,
            // then dismisses and disposes the dialog.
            closeButton.Click += delegate
            {
                _ = Task.Run(() => myProgramInfoViewModel.MarkPopupSeen());
                dialogInfo.Dismiss();
                dialogInfo.Dispose();
            };
            dialogInfo.FindViewById<TextView>(Resource.Id.dlg_title).SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            dialogInfo.FindViewById<TextView>(Resource.Id.txt_Save).SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
            dialogInfo.FindViewById<TextView>(Resource.Id.txt_Save2).SetTypeface(Session.FontAvenirNextLTPro, TypefaceStyle.Normal);
        }
    }
}
