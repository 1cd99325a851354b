/*
 * Shared base activity for the app's Android screens. It sets up the window, the MAUI platform and
 * services when created, builds an optional collapsible side menu from the layout, and routes menu
 * taps, back presses and deep links to view-model navigation commands. OnCreate first parses the
 * launch intent into SessionContext (CheckDeepLinkingContent), runs the version, storage-limit and
 * SignalR setup, and then acts on the pending link (ProcessDeepLinking). OnResume wires the menu
 * and the expiry banner, then syncs cached workouts and stored subscription receipts. Profile
 * bitmaps, the SignalR registration flag and SessionContext values are static, so every derived
 * activity reads and changes the same copies, and logout clears them before closing every activity
 * in the task.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.Core.App;
using AndroidX.Core.View;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.ViewModels;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    public class BaseOActivity : BaseMvxActivity
    {
        /// <summary>
        /// Normal menu icons, indexed by menu position. The three arrays and SideMenuItem must keep
        /// the same order and length (11 entries), because SideMenu_ItemClick casts the tapped
        /// position straight to SideMenuItem.
        /// </summary>
        protected static int[] ImageList { get; } = {
            Resource.Drawable.menu_dashboard,
            Resource.Drawable.menu_myprogram,
            Resource.Drawable.menu_workouts,
            Resource.Drawable.menu_tracker,
            Resource.Drawable.menu_userguide,
            Resource.Drawable.menu_nutrition,
            Resource.Drawable.menu_recipes,
            Resource.Drawable.menu_priveren,
            Resource.Drawable.menu_messages,
            Resource.Drawable.menu_settings,
            Resource.Drawable.menu_logout
        };

        /// <summary>
        /// Highlighted icons, in the same order as ImageList. The logout entry reuses the normal
        /// logout drawable, so that row has no separate pressed look.
        /// </summary>
        protected static int[] ImageListPressed { get; } = {
            Resource.Drawable.menu_dashboard_on,
            Resource.Drawable.menu_myprogram_on,
            Resource.Drawable.menu_workouts_on,
            Resource.Drawable.menu_tracker_on,
            Resource.Drawable.menu_userguide_on,
            Resource.Drawable.menu_nutrition_on,
            Resource.Drawable.menu_recipes_on,
            Resource.Drawable.menu_priveren_on,
            Resource.Drawable.menu_messages_on,
            Resource.Drawable.menu_settings_on,
            Resource.Drawable.menu_logout
        };

        /// <summary>
        /// Row captions, in the same order as ImageList. Position 7 is labelled "DDP TV" and maps
        /// to SideMenuItem.PRIVEREN.
        /// </summary>
        protected static string[] StringList { get; } = {
            "DASHBOARD",
            "MY PROGRAM",
            "WORKOUTS",
            "TRACKER",
            "USER GUIDE",
            "NUTRITION",
            "RECIPES",
            "DDP TV",
            "MESSAGES",
            "SETTINGS",
            "LOGOUT"
        };

        /// <summary>
        /// Gets the width (in pixels) for the profile picture on the SideBar when the sidebar
        /// is closed.  This value varies between phone and tablet layouts.
        /// </summary>
        protected int IvProfilePictureClosedWidth { get; set; }

        /// <summary>
        /// Static, so every activity that derives from this class shares one decoded profile
        /// picture. TriggerLogout resets it.
        /// </summary>
        public static Bitmap bmpProfile;
        /// <summary>
        /// Sidebar root found in the layout. It also serves as the "already initialised" marker for
        /// InitSideMenu.
        /// </summary>
        private RelativeLayout RlSidebarContainer { get; set; }
        /// <summary>
        /// True while the sidebar is collapsed. ToggleSideMenu reads it to pick the target width
        /// and then flips it.
        /// </summary>
        private bool isClosed = true;

        /// <summary>
        /// Menu list inside the sidebar. It stays null in layouts without a sidebar container.
        /// </summary>
        private ListView LlSideMenu;
        protected ImageView IvToggleSideMenu { get; set; }
        protected ImageView IvProfilePicture { get; set; }
        private TextView TvExpired { get; set; }

        /// <summary>
        /// Profile picture cropped for the collapsed sidebar. Once set, it is reused by every later
        /// activity until TriggerLogout clears it.
        /// </summary>
        public static Bitmap bmpProfileCropped;
        /// <summary>
        /// Larger crop for the expanded sidebar on large and extra-large screens, cached the same
        /// way as bmpProfileCropped.
        /// </summary>
        public static Bitmap bmpProfileCroppedBig;
        /// <summary>
        /// Read by ProcessDeepLinking at the end of OnCreate. When it is true, the pending link
        /// stays in SessionContext for another screen.
        /// </summary>
        protected bool doSkipProcessDeepLinking = false;
        protected IDatabaseService databaseService;
        protected IAnalyticsService analyticsService;
        /// <summary>
        /// Created in OnCreate. ProcessDeepLinking creates one if it is still null when it runs.
        /// </summary>
        protected BaseViewModel baseViewModel;

        /// <summary>
        /// Set only when InitSideMenu finds the sidebar container, so OnPause touches LlSideMenu
        /// only when it exists.
        /// </summary>
        private bool isSideMenuAvailable = false;
        /// <summary>
        /// Static guard so that overlapping OnCreate calls from several activities start only one
        /// SignalR registration. RegisterSignalRService clears it in its finally block.
        /// </summary>
        private static bool isRegisteringSignalRService;

        /// <summary>
        /// Values match menu positions 0 to 10 and the CustomAdapter.SelectedMenu numbers used in
        /// ProcessDeepLinking, for example Workouts = 2 and Settings = 9.
        /// </summary>
        protected enum SideMenuItem
        {
            Dashboard, MyProgram, Workouts, Tracker, UserGuide, Nutrition, Recipes, PRIVEREN, Messages, Settings, Logout
        }

        /// <summary>
        /// This is async void, so it returns to Android at the first await and the remaining steps
        /// run later on the UI context. base.OnCreate and the early exit for an uninitialised app
        /// always happen before any await.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // MvvmCross setup must be complete before base.OnCreate and before the IoC lookups
            // below resolve services.
            MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

            IDatabaseService dbService = MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseService>();
             base.OnCreate(savedInstanceState);

            // if app was false initialized then no need to do anything else
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
                return;

            // The window tweaks are wrapped so that a failure is only reported through Logger and
            // creation continues with the remaining setup.
            try
            {
                // make edge-to-edge
                EdgeToEdge.Enable(this);

                Window window = this.Window;
                WindowInsetsControllerCompat controller = WindowCompat.GetInsetsController(window, window.DecorView);
                if (controller != null)
                {
                    // Hide the navigation bar   
                    controller.Hide(WindowInsetsCompat.Type.NavigationBars());

                    // Use this behavior to show status bar
                    controller.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex);
            }

            // MAUI platform APIs used later, such as AppInfo and permission results, need this
            // activity registered first.
            Microsoft.Maui.ApplicationModel.Platform.Init(this, savedInstanceState);

            // Parsing happens early so the link is already in SessionContext when
            // ProcessDeepLinking runs at the end of this method.
            CheckDeepLinkingContent();

            this.analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            // Each activity gets its own BaseViewModel, and that view model's DBService becomes
            // this activity's database service.
            this.baseViewModel = new BaseViewModel();
            this.databaseService = baseViewModel.DBService;

            // Fullscreen flag plus AdjustPan: the keyboard pans the content instead of resizing
            // the layout.
            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

            Window.SetSoftInputMode(SoftInput.AdjustPan);

            // Version check
            if ((SessionContext.LastVersionCheck == null || SessionContext.LastVersionCheck.Value.AddMinutes(30) < DateTime.UtcNow) && DownloadSupport.IsNetworkAvailable(this))
            {
                // Throttled to once per 30 minutes while the network is up. With the last
                // successful check at minute 0, calls at minute 20 skip it and calls after minute
                // 30 run it again. A failed check leaves LastVersionCheck unchanged, so it repeats
                // on the next call.
                await CheckVersion();
            }

            // Seeds a download limit only when the table is empty, so an existing limit is never
            // overwritten.
            if (await databaseService.CountAsync<DownloadLimit>() == 0)
            {
                StatFs stats = new StatFs(global::Android.OS.Environment.RootDirectory.AbsolutePath);
                StatFs statsExt = new StatFs(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);

                // Free bytes are available blocks times block size. For example, 1,000,000 blocks
                // of 4,096 bytes give 4,096,000,000 bytes. The internal and external amounts are
                // summed to form the default limit.
                long internalStorage = stats.AvailableBlocksLong * stats.BlockSizeLong;
                long externalStorage = statsExt.AvailableBlocksLong * statsExt.BlockSizeLong;
                long availableSpace = internalStorage + externalStorage; // In bytes

                await databaseService.InsertUpdateItemAsync(new DownloadLimit { Limit = availableSpace }); // Default limit is set to TotalFreeAvailableSpace
            }

            // Initialize signalR listener for realtime Points notification
            if (!isRegisteringSignalRService && (!SessionContext.IsRegisteredSignalRService || string.IsNullOrEmpty(SessionContext.SignalRConnectionId)))
            {
                // Set before the await so that another activity's OnCreate, running while this
                // registration is pending, skips registering.
                isRegisteringSignalRService = true;
                await RegisterSignalRService();
            }

            // Runs last, after the awaited checks, and may finish this activity.
            ProcessDeepLinking();
        }

        /// <summary>
        /// Creates the shared points client once and reuses it afterwards. Its one message handler
        /// shows the toast on the current activity.
        /// </summary>
        private async Task RegisterSignalRService()
        {
            try
            {
                if (SessionContext.PointsClient == null)
                {
                    SessionContext.PointsClient = new SignalRClient();
                }
                else
                {
                    SessionContext.PointsClient.OnMessageReceived -= HandleOnMessageReceived;
                }
                // Removing a handler that is not subscribed does nothing. Removing first and then
                // adding guarantees the client ends up with exactly one subscription.
                SessionContext.PointsClient.OnMessageReceived -= HandleOnMessageReceived;
                SessionContext.PointsClient.OnMessageReceived += HandleOnMessageReceived;

                // A failed connect is only written to the console. The finally block clears the
                // static guard even on failure, so a later OnCreate can try again.
                await SessionContext.PointsClient.Connect();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to register signalR service. Error: " + ex?.ToString());
            }
            finally { isRegisteringSignalRService = false; }
        }

        /// <summary>
        /// This is async void like OnCreate. Menu setup and handler wiring happen synchronously;
        /// the version check and the syncs run afterwards.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            InitSideMenu();
            InitAccountExpiredText();

            // Manipulate Event
            if (LlSideMenu != null)
            {
                // Removing before adding keeps exactly one handler, because OnResume runs every
                // time the screen returns.
                LlSideMenu.ItemClick -= SideMenu_ItemClick;
                LlSideMenu.ItemClick += SideMenu_ItemClick;
            }
            if (IvToggleSideMenu != null)
            {
                IvToggleSideMenu.Click -= IvToggleSideMenu_Click;
                IvToggleSideMenu.Click += IvToggleSideMenu_Click;
            }

            // Version check
            if ((SessionContext.LastVersionCheck == null || SessionContext.LastVersionCheck.Value.AddMinutes(30) < DateTime.UtcNow) && DownloadSupport.IsNetworkAvailable(this))
            {
                await CheckVersion();
            }

            // Workouts sync first and subscription receipts second, each awaited in turn.
            await SynchronizeWorkouts();
            await SynchronizeSubscriptions();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Pairs with the re-subscription in OnResume, so a paused screen ignores menu taps.
            if (isSideMenuAvailable) LlSideMenu.ItemClick -= SideMenu_ItemClick;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (IvToggleSideMenu != null) IvToggleSideMenu.Click -= IvToggleSideMenu_Click;
        }

        public override void OnBackPressed()
        {
            // Back never closes the screen directly. It opens the logout confirmation, and only
            // "Yes" logs out. The returned task is not awaited.
            PerformSideMenuClickAsync(SideMenuItem.Logout);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // MAUI gets the result first so its own permission requests complete, then the app's
            // helper handles its request codes.
            Microsoft.Maui.ApplicationModel.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            PermissionHelper.HandlePermissionRequestResult(this, requestCode, grantResults);
        }

        /// <summary>
        /// Navigation to ViewModel
        /// </summary>
        protected async Task NavigateTo<TViewModel>(bool doFinish = true) where TViewModel : IMvxViewModel
        {
            // Navigation is awaited before Finish, so the current screen closes only after the new
            // view model has been shown. Pass doFinish as false to keep this screen on the back
            // stack.
            await baseViewModel.NavigationService.Navigate<TViewModel>();
            if (doFinish)
            {
                Finish();
            }
        }

        public async Task Close(IMvxViewModel viewModelToClose)
        {
            // Delegates to the navigation service and leaves this activity open.
            await baseViewModel.NavigationService.Close(viewModelToClose);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Returning true marks every touch that reaches the activity as handled, after hiding
            // the keyboard.
            LayoutMethods.HideSoftInput(this);
            return true;
        }

        /// <summary>
        /// The handler is static, so each -= and += in RegisterSignalRService refers to the same
        /// delegate whichever activity registers it. This keeps a single subscription on the shared
        /// client.
        /// </summary>
        private static void HandleOnMessageReceived(object sender, PointsEarnedMessage message)
        {
            Console.WriteLine("got message from points signalR server: " + message.PointsValue + " " + message.PopupMessage);

            PopupHelper.ShowPointsToast(null, message.PointsValue, message.PopupMessage);
        }

        private void TvExpired_Click(object sender, EventArgs e)
        {
            // Opens the subscription screen and closes the current one.
            baseViewModel.ShowSubscriptionCommand.Execute(null);
            this.Finish();
        }

        private void IvToggleSideMenu_Click(object sender, EventArgs e)
        {
            ToggleSideMenu();
        }

        /// <summary>
        /// Does nothing when deep linking is switched off for this screen, nothing is pending or no
        /// user is logged in yet (the link waits for the screen after the login).
        /// Any pending content finishes this activity at the end, including an unrecognised
        /// section. Only dashboard, userguide and myprogram clear the content here. The other
        /// sections leave it in SessionContext with its id, type and subsection for the target
        /// screen to read.
        /// </summary>
        private void ProcessDeepLinking()
        {
            if (doSkipProcessDeepLinking || SessionContext.DeepLinkingMessageContent == null || SecurityContext.AuthCookie == null) return;
            if (baseViewModel == null) baseViewModel = new BaseViewModel();
            //For navigation via deeplink that go to dashboard.
            if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("dashboard"))
            {
                // The dashboard link is cleared before navigating, so it is not processed again.
                SessionContext.DeepLinkingMessageContent = null;
                CustomAdapter.SelectedMenu = 0;
                baseViewModel.ShowDashboardCommand.Execute(null);
            }
            //For navigation via deeplink that go to workouts.
            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("workouts"))
            {
                // A live workout link (non-zero id and type "live" in any case) goes to the
                // dashboard instead of the workouts list. The content stays in SessionContext.
                if (SessionContext.DeepLinkingMessageContent.ContentId != 0 && SessionContext.DeepLinkingMessageContent.ContentType != null && SessionContext.DeepLinkingMessageContent.ContentType.ToLower().Equals("live"))
                {
                    PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.dashboard));

                    CustomAdapter.SelectedMenu = 0;
                    baseViewModel.ShowDashboardCommand.Execute(null);
                }
                else
                {
                    PopupHelper.ShowLoadingDialog(this, "Workouts loading...");

                    // 2 is the Workouts menu position, so the sidebar highlights that row on the
                    // next screen.
                    CustomAdapter.SelectedMenu = 2;
                    baseViewModel.ShowWorkoutCommand.Execute(null);
                }
            }
            //For navigation via deeplink that go to scorecard.
            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("tracker"))
            {
                // Tracker links open the scorecard at menu position 3. Subsection and
                // ContentDetail stay in SessionContext.
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.tracker));

                CustomAdapter.SelectedMenu = 3;
                baseViewModel.ShowScorecard.Execute(null);
            }

            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("settings"))
            {
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.settings));

                CustomAdapter.SelectedMenu = 9;
                baseViewModel.ShowSettingsCommand.Execute(null);
            }
            //For navigation via deeplink that go to nutritions.
            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("nutritions"))
            {
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.nutrition_title));

                CustomAdapter.SelectedMenu = 5;
                // A link to a content type and id is handled by the nutrition library (NutritionView).
                if (SessionContext.DeepLinkingMessageContent.ContentType != null)
                    baseViewModel.NavigationService.Navigate<NutritionViewModel>();
                else
                    baseViewModel.ShowNutritionPlanSelectionCommand.Execute(null);
            }
            //For navigation via deeplink that go to priveren.
            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("priveren"))
            {
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.ddp_tv));

                // 7 is the PRIVEREN menu position. A ContentId taken from a "/priveren/<id>" link
                // stays in SessionContext.
                CustomAdapter.SelectedMenu = 7;
                baseViewModel.ShowPriverenCommand.Execute(null);
            }
            //For navigation via deeplink that go to userguide.
            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("userguide"))
            {
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.user_guide));

                CustomAdapter.SelectedMenu = 4;
                SessionContext.DeepLinkingMessageContent = null;
                baseViewModel.ShowGuideCommand.Execute(null);
            }
            //For navigation via deeplink that go to myprogram.
            else if (SessionContext.DeepLinkingMessageContent.Section.ToLower().Equals("myprogram"))
            {
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.my_program));

                CustomAdapter.SelectedMenu = 1;
                SessionContext.DeepLinkingMessageContent = null;
                baseViewModel.ShowMyProgramCommand.Execute(null);
            }
            this.Finish();
        }

        /// <summary>
        /// Method intercept the data from recieve notification.
        /// </summary>
        protected void CheckDeepLinkingContent()
        {
            // Only parses when no deep link is already pending and the intent host is exactly
            // "fenvetronow". Split keeps the empty segment before the leading slash, so
            // "/workouts/live/1602" becomes ["", "workouts", "live", "1602"], a length of 4.
            if (SessionContext.DeepLinkingMessageContent == null && Intent?.Data?.Host != null && Intent.Data.Path != null && Intent.Data.Host.Equals("fenvetronow"))
            {
                var array = Intent.Data.Path.Split('/');
                // An empty path splits into one empty element and is skipped. A path of "/" yields
                // an empty section, which matches no branch in ProcessDeepLinking.
                if (array.Length > 1)
                {
                    // Section keeps the link's casing; the comparisons here and in
                    // ProcessDeepLinking lowercase it.
                    var deepLink = new DeepLinkingContent { Section = array[1] };
                    var section = deepLink.Section.ToLower();
                    // Two elements carry only the section. Paths with more than four elements also
                    // keep only the section.
                    switch (array.Length)
                    {
                        case 2:
                            break;
                        case 3:
                            switch (section)
                            {
                                case "priveren":
                                    // For example, "/priveren/55" sets ContentId to 55. A segment
                                    // that is not a number leaves ContentId unset.
                                    if (int.TryParse(array[2], out var priverenId)) deepLink.ContentId = priverenId;
                                    break;
                                case "tracker":
                                case "settings":
                                case "dashboard":
                                    // For example, "/tracker/weight" gives Subsection "weight".
                                    deepLink.Subsection = array[2];
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 4:
                            switch (section)
                            {
                                case "tracker":
                                    // For example, "/tracker/a/b" gives Subsection "a" and
                                    // ContentDetail "b".
                                    deepLink.Subsection = array[2];
                                    deepLink.ContentDetail = array[3];
                                    break;
                                case "workouts":
                                case "nutritions":
                                    //For workout/nutritions section there are 4 parameters. '/content type/content id/
                                    //Ex workouts/live/1602
                                    //Ex nutrition/my/1602
                                    deepLink.ContentType = array[2];
                                    // The fourth segment sets ContentId only when it is an
                                    // integer.
                                    if (int.TryParse(array[3], out var contentId)) deepLink.ContentId = contentId;
                                    break;
                            }
                            break;
                    }
                    // Stored even when only the section was read, so ProcessDeepLinking always has
                    // something to act on.
                    SessionContext.DeepLinkingMessageContent = deepLink;
                }
            }
        }

        protected async void AddWholeProgramToCalendar()
        {
            // Each calendar method builds a new CalendarHelper bound to this activity and its view
            // model. These methods are async void, so callers can neither await them nor observe
            // their exceptions.
            var calendarHelper = new CalendarHelper(baseViewModel, this);
            await calendarHelper.SelectDefaultCalendar();
        }

        protected async void SyncWorkoutsChangesInDashboard()
        {
            var calendarHelper = new CalendarHelper(baseViewModel, this);

            await calendarHelper.SyncWorkoutsChangesInDashboard();
        }

        protected async void AddWorkoutFromProgramToCalendar(ProgramWeekEditModel result)
        {
            var calendarHelper = new CalendarHelper(baseViewModel, this);

            await calendarHelper.AddWorkoutFromProgramToCalendar(result);
        }

        public  void DeleteFromDataB()
        {
            // Runs synchronously on the calling thread. It blanks the calendar event tag in the
            // stored ETag row and saves the row.
            IDatabaseService dbService = MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseService>();
            
            ETag getCalendarTag =  dbService.GetItem<ETag>();
            getCalendarTag.CalendarEventTag = string.Empty;
             dbService.InsertUpdateItem(getCalendarTag);
        }

        protected async void RemoveCalendarEventsFromCurrentDate()
        {
            var calendarHelper = new CalendarHelper(baseViewModel, this);
            await calendarHelper.RemoveCalendarEventsFromCurrentDate();
        }

        protected async void RemoveAllCalendarEventsFromStartingToday()
        {
            var calendarHelper = new CalendarHelper(baseViewModel, this);
            await calendarHelper.RemoveAllCalendarEventsFromStartingToday();
        }

        protected void checkPermission()
        {
            // Both calendar permissions must be granted. If either is missing, the session flag is
            // cleared and PermissionHelper handles the request.
            if (CheckSelfPermission(Manifest.Permission.ReadCalendar) == Permission.Granted &&
                CheckSelfPermission(Manifest.Permission.WriteCalendar) == Permission.Granted)
            {
                SessionContext.CalendarPermissionGranted = true;
            }
            else
            {
                SessionContext.CalendarPermissionGranted = false;

                PermissionHelper.CheckCalendarPermissions(this, true);
            }
        }

        /// <summary>
        /// Target widths are in dp and are converted to pixels by display density: 300 open and 65
        /// closed on extra-large screens, 225 and 50 on large screens, and 150 and 0 elsewhere, so
        /// smaller layouts hide the sidebar fully. For example, opening on an extra-large screen at
        /// density 2 animates to 600 px over 250 ms.
        /// </summary>
        private void ToggleSideMenu()
        {
            int width;

            if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
            {
                width = isClosed ? 300 : 65;
                // When opening, the picture grows to 1.8 times its closed width; a closed width of
                // 100 becomes 180.
                IvProfilePicture.LayoutParameters.Width = isClosed ? (int)(IvProfilePictureClosedWidth * 1.8) :
                    IvProfilePictureClosedWidth;
                if (isClosed)
                {
                    // Each crop is made only once and cached statically, so later toggles reuse it
                    // even if the width differs.
                    if (bmpProfileCroppedBig == null) bmpProfileCroppedBig = RoundedImageView.GetCroppedBitmap(bmpProfile, IvProfilePicture.LayoutParameters.Width);
                }
                else
                {
                    if (bmpProfileCropped == null) bmpProfileCropped = RoundedImageView.GetCroppedBitmap(bmpProfile, IvProfilePicture.LayoutParameters.Width);
                }

                IvProfilePicture.SetImageBitmap(isClosed ? bmpProfileCroppedBig : bmpProfileCropped);
            }
            else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
            {
                width = isClosed ? 225 : 50;
                IvProfilePicture.LayoutParameters.Width = isClosed ? (int)(IvProfilePictureClosedWidth * 1.8) :
                    IvProfilePictureClosedWidth;
                if (isClosed)
                {
                    if (bmpProfileCroppedBig == null) bmpProfileCroppedBig = RoundedImageView.GetCroppedBitmap(bmpProfile, IvProfilePicture.LayoutParameters.Width);
                }
                else
                {
                    if (bmpProfileCropped == null) bmpProfileCropped = RoundedImageView.GetCroppedBitmap(bmpProfile, IvProfilePicture.LayoutParameters.Width);
                }

                IvProfilePicture.SetImageBitmap(isClosed ? bmpProfileCroppedBig : bmpProfileCropped);
            }
            else
            {
                // Other layouts resize only the container and leave the picture alone.
                width = isClosed ? 150 : 0;
            }

            // After the flip, isClosed describes the state being animated to.
            isClosed = !isClosed;
            ResizeWidthAnimation anim = new ResizeWidthAnimation(RlSidebarContainer, (int)(width * Resources.DisplayMetrics.Density))
            {
                Duration = 250
            };

            this.RlSidebarContainer.StartAnimation(anim);
            this.RlSidebarContainer.RequestLayout();
        }

        /// <summary>
        /// The activity that is current on entry is finished after the command runs, except for
        /// Logout, whose dialog needs the screen to stay.
        /// </summary>
        protected async Task PerformSideMenuClickAsync(SideMenuItem sideMenuItem)
        {
            // Captured before navigation, because the command may change what CrossCurrentActivity
            // reports.
            var previousActivity = CrossCurrentActivity.Current.Activity;

            switch (sideMenuItem)
            {
                case SideMenuItem.Dashboard:
                    {
                        analyticsService.LogScreen("Dashboard");
                        baseViewModel.ShowDashboardCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.MyProgram:
                    {
                        baseViewModel.ShowMyProgramCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.Workouts:
                    {
                        baseViewModel.ShowWorkoutCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.Tracker:
                    {
                        baseViewModel.ShowScorecard.Execute(null);
                        break;
                    }
                case SideMenuItem.UserGuide:
                    {
                        baseViewModel.ShowGuideCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.Nutrition:
                    {
                        // Get saved weekly plan  
                        PopupHelper.ShowLoadingDialog(this, "Loading");
                        // Both lookups run on a worker thread while the loading dialog shows. The
                        // dialog is dismissed before the target screen is chosen.
                        await Task.Run(() => baseViewModel.GetNutritionMealTypes());
                        var weeklyPlans = await Task.Run(() => baseViewModel.GetUserCurrentNutritionPlan());
                        PopupHelper.DismissLoadingDialog(this);

                        // Show apropriate Nutrition plan view
                        if (weeklyPlans == null)
                        {
                            baseViewModel.ShowNutritionPlanSelectionCommand.Execute(null);
                        }
                        else
                        {
                            baseViewModel.ShowNutritionDashboardCommand.Execute(null);
                        }
                        break;
                    }
                case SideMenuItem.Recipes:
                    {
                        baseViewModel.ShowNutritionAllRecipesCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.PRIVEREN:
                    {
                        baseViewModel.ShowPriverenCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.Messages:
                    {
                        baseViewModel.ShowMessagesCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.Settings:
                    {
                        baseViewModel.ShowSettingsCommand.Execute(null);
                        break;
                    }
                case SideMenuItem.Logout:
                    {
                        // Greets the user by nickname when one is set, otherwise by name. "No"
                        // only closes the dialog; "Yes" starts TriggerLogout.
                        string name = string.IsNullOrEmpty(SecurityContext.Nickname) ? SecurityContext.Name : SecurityContext.Nickname;
                        PopupHelper.ShowAlertDialog(this, "", string.Format(this.GetString(Resource.String.confirm_before_logout_footer_short), name),
                            "No", null,
                            "Yes", (s, de) => { TriggerLogout(); },
                            "", null);

                        break;
                    }
            }

            if (sideMenuItem != SideMenuItem.Logout) previousActivity.Finish();
        }

        private void SideMenu_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The list position is cast to SideMenuItem without a range check, so adapter rows
            // must match the enum order. The returned task is not awaited.
            PerformSideMenuClickAsync((SideMenuItem)e.Position);
        }

        private void ShowAccountExpiredText(string text = "Your account has expired. Please update your subscription level.")
        {
            // All view work runs on the UI thread, since callers may be on any thread.
            RunOnUiThread(() =>
            {
                TvExpired = FindViewById<TextView>(Resource.Id.tvExpired);
                if (TvExpired == null) return;

                TvExpired.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                TvExpired.SetTextColor(global::Android.Graphics.Color.DarkRed);
                TvExpired.SetPadding(10, 10, 10, 10);

                //set the text size depends on the layout type.
                if (Session.ScreenLayout == ScreenLayout.SizeNormal)
                {
                    TvExpired.SetTextSize(ComplexUnitType.Sp, 20);
                }
                else if (Session.ScreenLayout == ScreenLayout.SizeLarge)
                {
                    TvExpired.SetTextSize(ComplexUnitType.Sp, 30);
                }
                else
                {
                    TvExpired.SetTextSize(ComplexUnitType.Sp, 40);
                }

                TvExpired.Gravity = GravityFlags.CenterHorizontal;
                TvExpired.Text = text;

                try
                {
                    // The banner's layout parameters depend on its parent. A FrameLayout parent
                    // takes bottom-centre gravity; otherwise the cast throws and the catch applies
                    // the matching RelativeLayout rules.
                    FrameLayout.LayoutParams layoutParams = (FrameLayout.LayoutParams)TvExpired.LayoutParameters;
                    layoutParams.Width = ViewGroup.LayoutParams.WrapContent;
                    layoutParams.Height = ViewGroup.LayoutParams.WrapContent;
                    layoutParams.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                    TvExpired.LayoutParameters = layoutParams;
                }
                catch (Exception)
                {
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)TvExpired.LayoutParameters;
                    layoutParams.Width = ViewGroup.LayoutParams.WrapContent;
                    layoutParams.Height = ViewGroup.LayoutParams.WrapContent;
                    layoutParams.AddRule(LayoutRules.AlignParentBottom);
                    layoutParams.AddRule(LayoutRules.CenterHorizontal);
                    TvExpired.LayoutParameters = layoutParams;
                }

                TvExpired.Visibility = ViewStates.Visible;
                TvExpired.SetBackgroundResource(Resource.Drawable.button_sports_chart_selected_day);

                // Removing before adding keeps a single click handler when the banner is shown
                // again.
                TvExpired.Click -= TvExpired_Click;
                TvExpired.Click += TvExpired_Click;
            });
        }

        /// <summary>
        /// Uses the shared cropped bitmap when it exists. Otherwise it decodes on a worker thread
        /// and posts the result back to the UI thread.
        /// </summary>
        protected void SetProfileBitmap(ImageView ivProfile = null)
        {
            if (ivProfile == null) ivProfile = IvProfilePicture;
            if (ivProfile == null) return;

            if (bmpProfileCropped != null)
            {
                ivProfile.SetImageBitmap(bmpProfileCropped);
            }
            else
            {
                Task.Run(async () =>
                {
                    BitmapFactory.Options options = new BitmapFactory.Options
                    {
                        InJustDecodeBounds = true
                    };

                    options.InSampleSize = CalculateInSampleSize(options, 100, 100);

                    options.InJustDecodeBounds = false;

                    try
                    {
                        // Picture sources, in order: bytes already in SecurityContext; otherwise a
                        // download that is cached in SecurityContext and in the stored Login row;
                        // otherwise the default male drawable.
                        if (SecurityContext.ProfilePicture == null)
                        {
                            byte[] data = await DownloadHelper.GetProfileImage();
                            SecurityContext.ProfilePicture = data;

                            if (SecurityContext.ProfilePicture != null)
                            {
                                var login = databaseService.GetItem<Login>(x => x.UserName == SecurityContext.UserName);

                                // A downloaded picture is saved and decoded only when a stored
                                // login with a positive id exists. Otherwise the default drawable
                                // is decoded instead.
                                if (login.Id > 0)
                                {
                                    login.ProfilePicture = SecurityContext.ProfilePicture;
                                    await databaseService.InsertUpdateItemAsync<Login>(login);

                                    if (bmpProfile == null) bmpProfile = await Task.Run(() => BitmapFactory.DecodeByteArray(SecurityContext.ProfilePicture, 0, SecurityContext.ProfilePicture.Length, options));
                                    login = null;
                                }
                                else
                                {
                                    if (bmpProfile == null) bmpProfile = await Task.Run(() => BitmapFactory.DecodeResource(Resources, Resource.Drawable.profile_default_male, options));
                                }
                            }
                            else
                            {
                                if (bmpProfile == null) bmpProfile = await Task.Run(() => BitmapFactory.DecodeResource(Resources, Resource.Drawable.profile_default_male, options));
                            }
                        }
                        else
                        {
                            if (bmpProfile == null) bmpProfile = await Task.Run(() => BitmapFactory.DecodeByteArray(SecurityContext.ProfilePicture, 0, SecurityContext.ProfilePicture.Length, options));
                        }

                        // The crop size follows the view's layout width. bmpProfile is decoded
                        // only when null, so an existing decoded bitmap is kept.
                        if (bmpProfileCropped == null) bmpProfileCropped = RoundedImageView.GetCroppedBitmap(bmpProfile, ivProfile.LayoutParameters.Width);

                        RunOnUiThread(() => ivProfile.SetImageBitmap(bmpProfileCropped));
                        options = null;
                    }
                    catch (Exception e)
                    {
                        // On any error the view keeps whatever image it already shows.
                        var error = e;
                    }
                });
            }
        }

        private void InitSideMenu()
        {
            // Runs once per activity; later OnResume calls return here. Layouts without a sidebar
            // return at the next check and leave isSideMenuAvailable false.
            if (RlSidebarContainer != null) return;

            RlSidebarContainer = FindViewById<RelativeLayout>(Resource.Id.rlSidebarContainer);
            if (RlSidebarContainer == null) return;
            isSideMenuAvailable = true;

            LlSideMenu = FindViewById<ListView>(Resource.Id.llSideMenu);

            this.RlSidebarContainer.Invalidate();
            this.LlSideMenu.Invalidate();
            // The adapter receives the three parallel arrays that index rows by menu position.
            this.LlSideMenu.Adapter = new CustomAdapter(this, ImageList, ImageListPressed, StringList);

            IvToggleSideMenu = FindViewById<ImageView>(Resource.Id.IvToggle);
            IvToggleSideMenu?.RequestFocus();

            IvProfilePicture = FindViewById<ImageView>(Resource.Id.ivProfilePicture);
            // The layout width is kept as the collapsed size, which ToggleSideMenu scales by 1.8
            // when opening.
            this.IvProfilePictureClosedWidth = IvProfilePicture.LayoutParameters.Width;

            if (Session.ScreenLayout == ScreenLayout.SizeNormal)
            {
                // On normal-size screens the picture loses its centring rule, but only when its
                // parent is a RelativeLayout.
                if (IvProfilePicture.LayoutParameters is RelativeLayout.LayoutParams param)
                {
                    param.RemoveRule(LayoutRules.CenterHorizontal);
                    IvProfilePicture.LayoutParameters = param;
                }
            }

            SetProfileBitmap();
        }

        private bool HasNotch()
        {
            // Display cutouts exist from API level 28. RootWindowInsets is null before the view is
            // attached, which also yields false.
            if ((int)Build.VERSION.SdkInt >= 28) // Android 9 (Pie) ~ API level 28
            {
                WindowInsets insets = Window.DecorView.RootWindowInsets;

                return insets?.DisplayCutout != null;
            }

            return false;
        }

        private void InitAccountExpiredText()
        {
            // Skips when the banner was already looked up or no role is known. A role of "Expired"
            // (case-sensitive) shows the fixed message; a grace period shows the resource text.
            if (TvExpired != null || SecurityContext.UserRoleType == null) return;

            if (SecurityContext.UserRoleType.Equals("Expired"))
            {
                ShowAccountExpiredText("Your account has expired. Please update your subscription level.");
            }
            else if (SecurityContext.IsGracePeriod)
            {
                ShowAccountExpiredText(GetString(Resource.String.note_account_expired));
            }
        }

        /// <summary>
        /// Calendar entries are removed while the session is still valid. Both calls are async
        /// void, so they run without being awaited. The program-info flag is reset so the info
        /// shows again after the next login. baseViewModel.Logout runs before SecurityContext.Clear, and
        /// FinishAffinity closes every activity in this task.
        /// </summary>
        public async void TriggerLogout()
        {
            LayoutMethods.HideSoftInput(this);

            if (SessionContext.CalendarPermissionGranted)
            {
                RemoveAllCalendarEventsFromStartingToday();
                RemoveCalendarEventsFromCurrentDate();
            }

            // Hide program info
            ISharedPreferences preferences = GetSharedPreferences("fenvetro", FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutBoolean("ismyprograminfoshown", false);
            // Commit writes synchronously, so the flag is saved before the later steps run.
            editor.Commit();

            // Cached pictures are dropped so the next user's picture is decoded and cropped
            // afresh.
            Session.ProfilePicture?.Dispose();
            Session.ProfilePicture = null;
            bmpProfile = null;
            bmpProfileCropped = null;
            bmpProfileCroppedBig = null;

            var preference = databaseService.GetItem<FenveTro.MVVM.Database.Preferences>();

            if(preference != null)
            {
                // The referral choice is reset for the next login.
                preference.IsReferralSelected = false;

                await databaseService.InsertUpdateItemAsync(preference);

            }      
                await baseViewModel.Logout();

            SecurityContext.Clear();

            analyticsService.ClearUserPropertiesForFirebase();
            ActivityCompat.FinishAffinity(this);
        }

        private async Task SynchronizeSubscriptions()
        {
            // Only the first stored receipt is read, deserialized from its JSON and sent on a
            // worker thread. With no receipts nothing happens.
            var count = await databaseService.CountAsync<SubscriptionReceipt>();
            if (count > 0)
            {
                var jsonConverter = Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxJsonConverter>();
                var subscriptionReceipt = databaseService.GetItems<SubscriptionReceipt>()[0];
                var subscriptionReceiptString = subscriptionReceipt.subscriptionReceiptString;
                var googlePlayRequest = jsonConverter.DeserializeObject<GooglePlayRequestModel>(subscriptionReceiptString);

                await Task.Run(() => baseViewModel.SendGooglePlayReceipt(googlePlayRequest, true));
            }
        }

        private async Task SynchronizeWorkouts()
        {
            try
            {
                // Selects the current user's cached workouts newer than OldestCacheDate.
                // DistinctBy keeps the first entry for each start time, so duplicates sync only
                // once.
                var userWorkouts = databaseService.GetItems<WorkoutsCache>(x => x.UserId == SecurityContext.UserId && x.StartTime > DateTimeExtensions.OldestCacheDate).DistinctBy(w => w.StartTime).ToList();
                if (userWorkouts.Count > 0 && DownloadSupport.IsNetworkAvailable(this))
                {
                    // Syncing needs a known, non-expired role, no workout or sync in progress, and
                    // an unfinished program. Otherwise the warning dialog appears at most once per
                    // session through IsSyncingWarningShown.
                    if (SecurityContext.UserRoleType != null && !SecurityContext.UserRoleType.Equals("Expired")
                        && !SessionContext.IsWorkoutInProgress && !SessionContext.IsSyncingInProgress && !SecurityContext.IsProgramFinished)
                    {
                        // IsWorkoutSyncStarted blocks a second, overlapping run, for example one
                        // triggered by a quick resume.
                        if (!SessionContext.IsWorkoutSyncStarted && !SecurityContext.IsProgramFinished)
                        {
                            var taskList = new List<Task>();

                            RunOnUiThread(() =>
                            {
                                var mainLooper = new Handler(Looper.MainLooper);
                                // Posting to the main looper shows the toast on the UI thread.
                                mainLooper.Post(() => Toast.MakeText(this, GetString(Resource.String.desc_logout_warning), ToastLength.Long).Show());
                            });

                            foreach (var item in userWorkouts)
                            {
                                SessionContext.IsWorkoutSyncStarted = true;
                                // Each workout syncs in its own worker task, and all of them run
                                // in parallel.
                                taskList.Add(Task.Run(() => baseViewModel.SynchronizeWorkoutData(item)));
                            }

                            // ContinueWith clears the flag once every task has ended, whether they
                            // succeeded or failed.
                            await Task.WhenAll(taskList).ContinueWith(arg => SessionContext.IsWorkoutSyncStarted = false);
                        }
                    }
                    else if (!SessionContext.IsSyncingWarningShown)
                    {
                        PopupHelper.ShowAlertDialog(this, GetString(Resource.String.desc_logout_warning), GetString(Resource.String.note_recent_workout_on_logout_warning), "OK", null, "", null, "", null);
                        SessionContext.IsSyncingWarningShown = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex);
            }
        }

        /// <summary>
        /// Picks a power-of-two decode divisor while both halved dimensions divided by it stay
        /// above the requested size. Example: a 1000 × 800 image against 100 × 100 halves to 500 ×
        /// 400. Since 500 and 400 exceed 100, the divisor becomes 2; 250 and 200 still exceed it,
        /// so it becomes 4; 125 and 100 fail because 100 is not above 100. The result is 4. Images
        /// within the bounds return 1.
        /// </summary>
        private int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                while (halfHeight / inSampleSize > reqHeight && halfWidth / inSampleSize > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return (int)inSampleSize;
        }

        /// <summary>
        /// The check runs on a worker thread. Success stamps LastVersionCheck. Failure closes this
        /// activity in maintenance mode; otherwise a dialog's update button runs the check again
        /// and its support button opens the support link, with a toast when no app can open it. Any
        /// exception leaves the timestamp unset, so the check repeats on the next OnCreate or
        /// OnResume.
        /// </summary>
        private async Task CheckVersion()
        {
            try
            {
                var result = await Task.Run(() => baseViewModel.GetVersionCheckParams(null, Microsoft.Maui.ApplicationModel.AppInfo.VersionString, null));
                if (result)
                {
                    SessionContext.LastVersionCheck = DateTime.UtcNow;
                }
                else
                {
                    if (SessionContext.IsMaintenanceMode)
                    {
                        Finish();
                    }
                    else
                    {
                        PopupHelper.ShowAlertDialog(this, GetString(Resource.String.title_optional_update_app), baseViewModel?.ErrorBaseMessage,
                            GetString(Resource.String.button_update), (sender, de) => { _ = CheckVersion(); },
                            GetString(Resource.String.button_gotosupport), (sender, de) =>
                            {
                                try
                                {
                                    StartActivity(new Intent(Intent.ActionView, Session.GetSupportUri(this)));
                                }
                                catch (Exception)
                                {
                                    Toast.MakeText(this, "You don't have any browser to open web page", ToastLength.Long).Show();
                                }
                            },
                            "", null);
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
