/*
 * Shows a landscape measurements screen with a navigation sidebar, a six-entry category menu and a
 * content area that holds one fragment per category. OnCreate chooses widgets, fonts, adapters and
 * backgrounds by Session.ScreenLayout, then, if the network is up, loads weight data and shows
 * WeightView. Picking a category runs the matching view-model load on a background task; back on
 * the UI thread it either shows that category's error text or replaces the fragment in rlRoot.
 * Click and refresh handlers are attached in OnResume and removed in OnPause. The alert
 * subscription lasts from OnCreate to OnDestroy, and the drawer and profile-picture code share
 * isClosed and profPic.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using AndroidX.RecyclerView.Widget;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SensorLandscape keeps the screen in landscape. Because orientation, screen size and keyboard
    /// changes are listed in ConfigurationChanges, the activity handles them itself and is not
    /// recreated, so the loaded fragment and drawer state survive rotation.
    /// </summary>
    [Activity(Label = "Measurements", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MeasurementsView : BaseOActivity, IRecyclerViewItemClickListener
    {
        /// <summary>
        /// DrawerNone is written to CustomAdapter.SelectedMenu after a confirmed sign-out.
        /// DrawerMeasurements is written to it when this screen is created.
        /// </summary>
        const int DrawerNone = 0;
        const int DrawerMeasurements = 3;
        private long mLastClickTime = 0;
        /// <summary>
        /// stringList and imageList are parallel arrays of six entries. An index in them is the
        /// position that MenuList_ItemClicked switches on: 0 weight, 1 measurements, 2 injuries and
        /// pain, 3 blood pressure, 4 blood sugar, 5 A1C.
        /// </summary>
        private static readonly string[] stringList = { "WEIGHT", "MEASUREMENTS", "INJURIES & PAIN", "BLOOD PRESSURE", "BLOOD SUGAR", "A1C" };
        private static readonly int[] imageList = { Resource.Drawable.sidebar_weightb, Resource.Drawable.sidebar_measurementb, Resource.Drawable.sidebar_painb, Resource.Drawable.sidebar_bpb, Resource.Drawable.sidebar_bloodsugarb, Resource.Drawable.sidebar_ab1cb };
        MeasurementsViewModel viewModel;
        /// <summary>
        /// Token for the AlertMessage subscription made in OnCreate. OnDestroy uses it to
        /// unsubscribe.
        /// </summary>
        MvxSubscriptionToken token;
        RecyclerView lvMenuList;
        ListView lvSidebarImageList;
        ImageView ivProfPic;
        RelativeLayout rlSidebar;
        RelativeLayout rlRoot;
        Button btnLargeDrawer;
        Button btnCloseDrawer;
        Button btnOpenDrawer;
        Button btnProgPic;
        Button btnAchi;
        Button btnMsr;
        Button btnStats;
        Button btnLeaderboard;
        /// <summary>
        /// Decoded profile picture. SetProfileBitmap fills it on a background task, and
        /// OpenLargeDrawer crops it again each time the drawer width changes.
        /// </summary>
        Bitmap profPic;
        IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// True while the large-screen drawer is collapsed. OpenLargeDrawer flips it on every call,
        /// and it picks both the target width and the profile-picture size.
        /// </summary>
        bool isClosed = true;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A process restored without the application's initialisation is restarted through
            // AppRestartHelper rather than building the screen. The IsFinishing test stops a
            // restart from being started for an activity that is already closing.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
                AppRestartHelper.RestartApp(this);
            else
            {
                SetContentView(Resource.Layout.MeasurementsView);
                Window.SetSoftInputMode(SoftInput.AdjustPan | SoftInput.StateVisible);

                analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
                analyticsService.LogScreen("Measurements");
                // Sets the shared sidebar selection to index 3 (DrawerMeasurements) before the
                // sidebar adapter is created.
                CustomAdapter.SelectedMenu = DrawerMeasurements;
                Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                Window.SetSoftInputMode(SoftInput.AdjustPan);
                ivProfPic = FindViewById<ImageView>(Resource.Id.ivProfilePicture);

                // Starts the profile-picture load early. It runs in the background and later
                // pushes the image to ivProfPic on the UI thread.
                SetProfileBitmap(ivProfPic);

                lvSidebarImageList = FindViewById<ListView>(Resource.Id.lvSidebarimages);
                CustomAdapter adapter = new CustomAdapter(this, BaseOActivity.ImageList, BaseOActivity.ImageListPressed, BaseOActivity.StringList);
                lvSidebarImageList.Adapter = adapter;
                rlSidebar = FindViewById<RelativeLayout>(Resource.Id.rlSidebar);

                // Layouts other than SizeNormal have one toggle button for the large drawer.
                // Normal-size screens have separate open and close buttons. Only the fields for
                // the current branch are set, and OnResume and OnPause test them for null.
                if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
                    btnLargeDrawer = FindViewById<Button>(Resource.Id.btnOpenDrawer);
                else
                {
                    btnOpenDrawer = FindViewById<Button>(Resource.Id.btnOpenDrawer2);
                    btnCloseDrawer = FindViewById<Button>(Resource.Id.btnCloseDrawer2);
                }

                // Accent colour applied to the measurements button text on larger screens, which
                // marks the current screen in the bottom row.
                global::Android.Graphics.Color c = global::Android.Graphics.Color.ParseColor("#f1511a");

                btnStats = FindViewById<Button>(Resource.Id.btnStats);
                btnMsr = FindViewById<Button>(Resource.Id.btnMsr);
                btnAchi = FindViewById<Button>(Resource.Id.btnAchi);
                btnProgPic = FindViewById<Button>(Resource.Id.btnProgPic);
                btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);

                ImageView ivMsrIcon = FindViewById<ImageView>(Resource.Id.ivMsrIcon);
                // Larger screens show text buttons in the custom font, with the measurements icon
                // drawn above the text. Normal screens show the icon as the button background and
                // apply no typeface.
                if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
                {
                    btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnMsr.SetCompoundDrawablesWithIntrinsicBounds(null, ContextCompat.GetDrawable(this, Resource.Drawable.DORVEFENIcon_b_3), null, null);
                    btnMsr.SetTextColor(c);
                }
                else
                {
                    btnMsr.SetBackgroundResource(Resource.Drawable.DORVEFENIcon_b_3);
                }

                lvMenuList = FindViewById<RecyclerView>(Resource.Id.lvSubMainList);
                // AlertMessages are delivered on the main thread. OnAlert then closes this
                // activity.
                token = messenger.SubscribeOnMainThread<AlertMessage>(OnAlert);

                if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
                    btnLargeDrawer = FindViewById<Button>(Resource.Id.btnOpenDrawer);
                else
                {
                    btnOpenDrawer = FindViewById<Button>(Resource.Id.btnOpenDrawer2);
                    btnCloseDrawer = FindViewById<Button>(Resource.Id.btnCloseDrawer2);
                }

                // InScaled = false decodes the header logo at its stored pixel size, without
                // density scaling. InSampleSize 1 keeps every pixel.
                BitmapFactory.Options opts2 = new BitmapFactory.Options();
                opts2.InSampleSize = 1;
                opts2.InScaled = false;

                using (Bitmap bp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.logo_header_2, opts2))
                using (Drawable d = new BitmapDrawable(Resources, bp))
                    if (ivMsrIcon != null)
                        ivMsrIcon.SetImageDrawable(d);

                // InSampleSize 2 decodes the background at half width and half height, a quarter
                // of the pixels. For example, a 2000×1200 image becomes 1000×600.
                BitmapFactory.Options opts3 = new BitmapFactory.Options();
                opts3.InSampleSize = 2;

                // On larger screens the menu adapter gets both icons and labels, and the root gets
                // the decoded background image. On normal screens it gets icons only, and the root
                // is the rlRoot_lg view with a white background. In both cases this activity
                // becomes the click listener, so taps reach OnItemClick.
                if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
                {
                    rlRoot = FindViewById<RelativeLayout>(Resource.Id.rlRoot);

                    MeasurementsMenuAdapter = new MeasurementsMenuAdapter(this, imageList, stringList, lvMenuList);
                    MeasurementsMenuAdapter.SetRecyclerViewItemClickListener(this);
                    lvMenuList.SetAdapter(MeasurementsMenuAdapter);
                    lvMenuList.SetLayoutManager(new LinearLayoutManager(this));

                    using (Bitmap bp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.bg_small, opts3))
                    using (Drawable d = new BitmapDrawable(Resources, bp))
                        rlRoot.Background = d;
                }
                else
                {
                    rlRoot = FindViewById<RelativeLayout>(Resource.Id.rlRoot_lg);

                    MeasurementsMenuAdapter = new MeasurementsMenuAdapter(this, imageList, lvMenuList);
                    MeasurementsMenuAdapter.SetRecyclerViewItemClickListener(this);
                    lvMenuList.SetAdapter(MeasurementsMenuAdapter);
                    lvMenuList.SetLayoutManager(new LinearLayoutManager(this));
                    rlRoot.SetBackgroundResource(Resource.Color.white);
                }

                // The cast assumes the framework bound a MeasurementsViewModel to this activity.
                // The menu and drawer handlers use this field afterwards.
                viewModel = (MeasurementsViewModel)ViewModel;

                // With no network, the root and menu are hidden, a dialog is shown and no data is
                // loaded. ErrorHandling_Refresh or a menu tap can still trigger a load later.
                if (!DownloadSupport.IsNetworkAvailable(this))
                {
                    rlRoot.Visibility = lvMenuList.Visibility = ViewStates.Invisible;
                    PopupHelper.ShowAlertDialog(this, "Measurements", GetString(Resource.String.all_network_error1), "OK");
                }
                else
                    UploadWeightView();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Each detach here mirrors an attach in OnResume. Without it, every pause and resume
            // cycle would add one more handler, so a single click would run the navigation several
            // times. The null checks follow which buttons OnCreate found for the current screen
            // size.
            if (btnStats != null)
            {
                btnStats.Click -= BtnStats_Click;
                btnMsr.Click -= BtnMsr_Click;
                btnProgPic.Click -= BtnProgPic_Click;
                btnAchi.Click -= BtnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;
            }

            if (btnOpenDrawer != null)
            {
                btnOpenDrawer.Click -= BtnOpenDrawer_Click;
                btnCloseDrawer.Click -= BtnCloseDrawer_Click;
            }

            if (btnLargeDrawer != null)
                btnLargeDrawer.Click -= BtnLargeDrawer_Click;

            // lvSidebarImageList is not null-checked. It is assumed to be set, which holds
            // whenever OnCreate did not take the restart path.
            lvSidebarImageList.ItemClick -= SidebarImageList_ItemClick;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (btnStats != null)
            {
                btnStats.Click += BtnStats_Click;
                btnMsr.Click += BtnMsr_Click;
                btnProgPic.Click += BtnProgPic_Click;
                btnAchi.Click += BtnAchi_Click;
                btnLeaderboard.Click += BtnLeaderboard_Click;
            }

            if (btnOpenDrawer != null)
            {
                btnOpenDrawer.Click += BtnOpenDrawer_Click;
                btnCloseDrawer.Click += BtnCloseDrawer_Click;
            }

            if (btnLargeDrawer != null)
                btnLargeDrawer.Click += BtnLargeDrawer_Click;

            lvSidebarImageList.ItemClick += SidebarImageList_ItemClick;
            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // MeasurementsMenuAdapter is static and outlives this activity. Setting its selection
            // back to 0 means the next instance starts on the weight entry.
            MeasurementsMenuAdapter.SelectedItem = 0;

            if (token != null)
            {
                messenger?.Unsubscribe<AlertMessage>(token);
            }
        }

        private void BtnLargeDrawer_Click(object sender, EventArgs e)
        {
            OpenLargeDrawer();
        }

        private void BtnCloseDrawer_Click(object sender, EventArgs e)
        {
            CloseDrawer();
        }

        private void BtnOpenDrawer_Click(object sender, EventArgs e)
        {
            OpenDrawer();
        }

        /// <summary>
        /// Each bottom-row button runs its view-model navigation command and then finishes this
        /// activity, so the measurements screen is not left on the back stack.
        /// </summary>
        private void BtnAchi_Click(object sender, EventArgs e)
        {
            viewModel.ShowScorecard.Execute(null);
            Finish();
        }

        private void BtnMsr_Click(object sender, EventArgs e)
        {
            viewModel.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void BtnStats_Click(object sender, EventArgs e)
        {
            viewModel.ShowStatsCommand.Execute(null);
            Finish();
        }

        private void BtnProgPic_Click(object sender, EventArgs e)
        {
            viewModel.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Loads one measurement category and swaps in its fragment. The loading dialog opens on
        /// the UI thread, and the load and fragment construction run on the thread pool. The
        /// continuation returns to the UI thread to show an error or commit the transaction. Both
        /// branches close the dialog, and so does the early return when the activity is finishing.
        /// The outer try only covers the synchronous setup; exceptions raised inside the tasks are
        /// not caught by it.
        /// </summary>
        private void MenuList_ItemClicked(int position)
        {
            try
            {
                // The transaction is begun here but committed only later in the continuation. f1
                // starts as a WeightView with no view model and is replaced by the switch.
                FragmentTransaction trans = SupportFragmentManager.BeginTransaction();
                BaseOFragment f1 = new WeightView();
                // Set inside the background task and read in the continuation, so the error dialog
                // shows the text for the category that was loaded. A position outside 0 to 5
                // leaves it empty and leaves f1 as the initial WeightView.
                string HasExceptionMessage = "";

                PopupHelper.ShowLoadingDialog(this, "Loading");

                Task.Run(() =>
                {
                    switch (position)
                    {
                        case 0:
                            viewModel.MeasurementsWeight();
                            HasExceptionMessage = GetString(Resource.String.all_exception_weight);
                            f1 = new WeightView { ViewModel = viewModel };
                            break;

                        case 1:
                            viewModel.MeasurementsMeasurements(MeasurementType.MetaMeasurementType_Display);
                            HasExceptionMessage = GetString(Resource.String.all_exception_measurements);
                            f1 = new MeasureView { ViewModel = viewModel };
                            break;

                        case 2:
                            viewModel.MeasurementsPain();
                            HasExceptionMessage = GetString(Resource.String.all_exception_pain);
                            f1 = new InjuryView { ViewModel = viewModel };
                            break;

                        case 3:
                            viewModel.MeasurementsBloodPressure();
                            HasExceptionMessage = GetString(Resource.String.all_exception_bp);
                            f1 = new BpView { ViewModel = viewModel };
                            break;

                        case 4:
                            viewModel.MeasurementsBloodSugar();
                            HasExceptionMessage = GetString(Resource.String.all_exception_bs);
                            f1 = new BloodSugarView { ViewModel = viewModel };
                            break;

                        case 5:
                            viewModel.MeasurementsA1C();
                            HasExceptionMessage = GetString(Resource.String.all_exception_ac);
                            f1 = new AOneCView { ViewModel = viewModel };
                            break;
                    }
                }).ContinueWith((task) =>
                {
                    RunOnUiThread(() =>
                    {
                        // HasException is read from the view model after the load. When it is
                        // true, the current fragment stays in place and only the category-specific
                        // error text is shown.
                        if (viewModel.HasException)
                        {
                            PopupHelper.ShowAlertDialog(this, "", HasExceptionMessage, "OK");
                            PopupHelper.DismissLoadingDialog(this);
                        }
                        else
                        {
                            // Committing after the activity has started finishing or its fragment
                            // manager is destroyed would fail. Only the dialog is dismissed in
                            // that case.
                            if (IsFinishing || SupportFragmentManager.IsDestroyed)
                            {
                                PopupHelper.DismissLoadingDialog(this);
                                return;
                            }

                            try
                            {
                                // AddToBackStack lets Back return to the previous category
                                // fragment. ExecutePendingTransactions applies the change
                                // immediately, before the loading dialog is dismissed in finally.
                                trans.Replace(Resource.Id.rlRoot, f1);
                                trans.AddToBackStack(null);
                                trans.Commit();
                                SupportFragmentManager.ExecutePendingTransactions();
                            }
                            catch (Exception ex)
                            { }
                            finally
                            {
                                PopupHelper.DismissLoadingDialog(this);
                            }
                        }
                    });
                });
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sidebar positions map to MenuClick options. Every position except 9, the sign-out entry,
        /// finishes this activity after navigating; sign-out keeps it open until the user answers
        /// the confirmation dialog.
        /// </summary>
        private void SidebarImageList_ItemClick(object Sender, AdapterView.ItemClickEventArgs e)
        {
            MenuClick(e.Position);
            if (e.Position != 9)
                Finish();
        }

        private void BtnLeaderboard_Click(object sender, EventArgs e)
        {
            viewModel.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Any AlertMessage from the messenger closes this screen, whatever the message contains.
        /// </summary>
        private void OnAlert(AlertMessage obj)
        {
            Finish();
        }

        /// <summary>
        /// Raised by ErrorHandling, for example from the error message shown in UploadWeightView.
        /// It reloads the weight data and fragment.
        /// </summary>
        private void ErrorHandling_Refresh(object sender, bool e)
        {
            UploadWeightView();
        }

        /// <summary>
        /// Option 9 leaves the drawer as it is because it opens a dialog. Options 0 to 8 close the
        /// drawer and run one navigation command each. The selection is written to
        /// CustomAdapter.SelectedMenu before the switch, so the sidebar sees the choice even for
        /// option 9.
        /// </summary>
        private void MenuClick(int option)
        {
            if (option != 9)
            {
                CloseDrawer();
            }

            CustomAdapter.SelectedMenu = option;

            switch (option)
            {
                case 0:
                    analyticsService.LogScreen("Dashboard");
                    viewModel.ShowDashboardCommand.Execute(null);
                    break;

                case 1:
                    viewModel.ShowWorkoutCommand.Execute(null);
                    break;

                case 2:
                    viewModel.ShowMyProgramCommand.Execute(null);
                    break;

                case 3:
                    viewModel.ShowScorecard.Execute(null);
                    break;

                case 4:
                    viewModel.ShowPriverenCommand.Execute(null);
                    break;

                case 5:
                    viewModel.ShowNutritionPlanSelectionCommand.Execute(null);
                    break;

                case 6:
                    viewModel.ShowGuideCommand.Execute(null);
                    break;

                case 7:
                    viewModel.ShowMessagesCommand.Execute(null);
                    break;

                case 8:
                    viewModel.ShowSettingsCommand.Execute(null);
                    break;

                case 9:
                    // The confirmation text uses the nickname when one is set and otherwise the
                    // full name. The soft keyboard is hidden first so it does not cover the
                    // dialog.
                    string SignOutName = string.IsNullOrEmpty(SecurityContext.Nickname) ?SecurityContext.Name : SecurityContext.Nickname;
                    LayoutMethods.HideSoftInput(this, null);
                    PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.areyousure), SignOutName),
                        "No",
                        null,
                        "Yes",
                        async (s, de) =>
                        {
                            // Runs only on "Yes". The session profile bitmap is disposed and
                            // cleared before logout, then SecurityContext is cleared after the
                            // logout call completes.
                            CustomAdapter.SelectedMenu = DrawerNone;
                            if (Session.ProfilePicture != null)
                            {
                                Session.ProfilePicture.Dispose();
                                Session.ProfilePicture = null;
                            }
                            await viewModel.Logout();
                            SecurityContext.Clear();
                        });
                    break;
            }
        }

        /// <summary>
        /// Toggles the large-screen drawer between expanded and collapsed widths in dp, converted
        /// by the display density. For example, 225 dp at density 2.0 is 450 pixels. XLarge screens
        /// use 300 and 65 dp, and other non-normal screens use 225 and 50 dp. The profile picture
        /// widens to 1.8 times its closed width when opening: a closed width of 40 becomes 72.
        /// </summary>
        private void OpenLargeDrawer()
        {
            ViewGroup.LayoutParams params1 = rlSidebar.LayoutParameters;

            ivProfPic.LayoutParameters.Width = isClosed ? (int)(IvProfilePictureClosedWidth * 1.8) : IvProfilePictureClosedWidth;
            // Redraws the current profPic straight away at the new width. The SetProfileBitmap
            // call below reloads and crops it again in the background.
            ivProfPic.SetImageBitmap(RoundedImageView.GetCroppedBitmap(profPic, ivProfPic.LayoutParameters.Width));

            ResizeWidthAnimation anim;

            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeXlarge)
            {
                if (isClosed)
                {
                    anim = new ResizeWidthAnimation(rlSidebar, (int)(300 * Resources.DisplayMetrics.Density));
                    isClosed = false;
                }
                else
                {
                    anim = new ResizeWidthAnimation(rlSidebar, (int)(65 * Resources.DisplayMetrics.Density));
                    isClosed = true;
                }
            }
            else
            {
                if (isClosed)
                {
                    anim = new ResizeWidthAnimation(rlSidebar, (int)(225 * Resources.DisplayMetrics.Density));
                    isClosed = false;
                }
                else
                {
                    anim = new ResizeWidthAnimation(rlSidebar, (int)(50 * Resources.DisplayMetrics.Density));
                    isClosed = true;
                }
            }
            SetProfileBitmap(ivProfPic);
            anim.Duration = 250;
            rlSidebar.StartAnimation(anim);
            // Assigning the same parameters object again asks the sidebar to lay itself out.
            rlSidebar.LayoutParameters = params1;
        }

        /// <summary>
        /// Used only on normal-size screens. It animates the sidebar to 150 dp over 250 ms and
        /// hides the open button until CloseDrawer shows it again.
        /// </summary>
        private void OpenDrawer()
        {
            ResizeWidthAnimation anim = new ResizeWidthAnimation(rlSidebar, (int)(150 * Resources.DisplayMetrics.Density));
            anim.Duration = 250;
            rlSidebar.StartAnimation(anim);
            btnOpenDrawer.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Sets the width at once, with no animation. Normal screens collapse the sidebar to zero
        /// width and show the open button. Larger screens shrink it to the collapsed width, 65 dp
        /// on XLarge and 50 dp otherwise. isClosed is not updated here.
        /// </summary>
        private void CloseDrawer()
        {
            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                ViewGroup.LayoutParams params2 = rlSidebar.LayoutParameters;
                params2.Width = 0;
                rlSidebar.LayoutParameters = params2;
                btnOpenDrawer.Visibility = ViewStates.Visible;
            }
            else
            {
                ViewGroup.LayoutParams params2 = rlSidebar.LayoutParameters;
                if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.SizeXlarge)
                    params2.Width = (int)(65 * Resources.DisplayMetrics.Density);
                else
                    params2.Width = (int)(50 * Resources.DisplayMetrics.Density);

                rlSidebar.LayoutParameters = params2;
            }
        }

        /// <summary>
        /// Loads the profile picture off the UI thread in three cases. Bytes already held in
        /// SecurityContext are decoded directly. Otherwise the picture is downloaded; a downloaded
        /// picture is saved into the current user's Login row before it is shown. If there is no
        /// download, the bundled default image is shown and its PNG bytes are cached in
        /// SecurityContext for later calls. Each decode uses the sample size from
        /// CalculateInSampleSize for a 100×100 target, and every view update is posted with
        /// RunOnUiThread.
        /// </summary>
        private void SetProfileBitmap(ImageView ivProfile)
        {
            Task.Run(async () =>
            {
                BitmapFactory.Options opts = new BitmapFactory.Options();
                opts.InJustDecodeBounds = true;

                if (SecurityContext.ProfilePicture == null)
                {
                    SecurityContext.ProfilePicture = await DownloadHelper.GetProfileImage();
                    if (SecurityContext.ProfilePicture != null)
                    {
                        var loginData = viewModel.DBService.GetItem<Login>(x => x.UserName == SecurityContext.UserName);
                        // With no Login row for the user name, the method returns before decoding.
                        // The downloaded bytes stay in SecurityContext but nothing is drawn here.
                        if (loginData == null)
                            return;
                        loginData.ProfilePicture= SecurityContext.ProfilePicture;
                        await viewModel.DBService.InsertUpdateItemAsync(loginData);
                        opts.InSampleSize = CalculateInSampleSize(opts, 100, 100);
                        opts.InJustDecodeBounds = false;
                        profPic = BitmapFactory.DecodeByteArray(SecurityContext.ProfilePicture, 0, SecurityContext.ProfilePicture.Length, opts);
                        RunOnUiThread(() => ivProfile.SetImageBitmap(RoundedImageView.GetCroppedBitmap(profPic, ivProfPic.LayoutParameters.Width)));
                    }
                    else
                    {
                        opts.InSampleSize = CalculateInSampleSize(opts, 100, 100);
                        opts.InJustDecodeBounds = false;
                        profPic = BitmapFactory.DecodeResource(Resources, Resource.Drawable.sidebar_profile_profil, opts);
                        RunOnUiThread(() => ivProfile.SetImageBitmap(RoundedImageView.GetCroppedBitmap(profPic, ivProfPic.LayoutParameters.Width)));
                        var ms = new MemoryStream();
                        // For PNG, Android ignores the quality argument, so 0 still gives a
                        // lossless encoding.
                        await profPic.CompressAsync(Bitmap.CompressFormat.Png, 0, ms);
                        SecurityContext.ProfilePicture = ms.ToArray();
                        ms.Close();
                        await ms.DisposeAsync();
                    }
                }
                else
                {
                    opts.InSampleSize = CalculateInSampleSize(opts, 100, 100);
                    opts.InJustDecodeBounds = false;
                    profPic = BitmapFactory.DecodeByteArray(SecurityContext.ProfilePicture, 0, SecurityContext.ProfilePicture.Length, opts);
                    RunOnUiThread(() => ivProfile.SetImageBitmap(RoundedImageView.GetCroppedBitmap(profPic, ivProfPic.LayoutParameters.Width)));
                }

            });
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Do not call the base method here or it will attempt to save the state of the fragment, which is generally not ideal in this context.
        }

        /// <summary>
        /// Returns the largest power of two that keeps both half-dimensions above the request. It
        /// reads OutHeight and OutWidth from the options. For 800×600 with a 100×100 request, the
        /// half-dimensions are 400 and 300, so the loop gives 2 and then 4, and stops when 400/4 =
        /// 100 is no longer above 100. It returns 4. Sizes already within the request, or zero
        /// sizes, return 1.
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

                while ((halfHeight / inSampleSize) > reqHeight
                        && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return (int)inSampleSize;
        }

        /// <summary>
        /// Static, so its selection is shared across instances and can be reached from outside this
        /// activity. OnCreate sets it and OnDestroy resets its selection.
        /// </summary>
        public static MeasurementsMenuAdapter MeasurementsMenuAdapter { get; private set; }

        /// <summary>
        /// Callback from MeasurementsMenuAdapter. The adapter type is ignored, and only the tapped
        /// position is passed on.
        /// </summary>
        public void OnItemClick(AdapterTypes adapterType, int position)
        {
            MenuList_ItemClicked(position);
        }

        /// <summary>
        /// Loads weight data and shows WeightView, both at start-up and on ErrorHandling refresh.
        /// It uses CommitAllowingStateLoss, so the commit still goes through if the activity's
        /// state has already been saved. ErrorHandling.ShowErrorMessage reports a failed load, but
        /// the fragment is still replaced afterwards.
        /// </summary>
        private void UploadWeightView()
        {
            try
            {
                FragmentTransaction trans = SupportFragmentManager.BeginTransaction();

                PopupHelper.ShowLoadingDialog(this, "Loading");

                Task.Run(() =>
                {
                    viewModel.MeasurementsWeight();
                }).ContinueWith((task) =>
                {
                    RunOnUiThread(() =>
                    {
                        if (viewModel.HasException)
                        {
                            ErrorHandling.ShowErrorMessage("Measurements", this, true);
                        }
                        // After the logout, clear and Finish here, IsFinishing is true, so the
                        // check below dismisses the dialog and returns before any fragment is
                        // committed.
                        if (SessionContext.HasExpectationFailed)
                        {
                            viewModel.Logout();
                            SecurityContext.Clear();
                            Finish();
                        }

                        WeightView f1 = new WeightView { ViewModel = viewModel };

                        if (IsFinishing || SupportFragmentManager.IsDestroyed)
                        {
                            PopupHelper.DismissLoadingDialog(this);
                            return;
                        }

                        try
                        {
                            trans.Replace(Resource.Id.rlRoot, f1);
                            trans.AddToBackStack(null);
                            trans.CommitAllowingStateLoss();
                            SupportFragmentManager.ExecutePendingTransactions();
                        }
                        catch (Exception ex)
                        { }
                        finally
                        {
                            PopupHelper.DismissLoadingDialog(this);
                        }
                    });
                });
            }
            catch (Exception)
            { }
        }
    }
}
