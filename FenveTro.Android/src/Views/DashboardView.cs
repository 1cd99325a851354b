/*
 * Builds the landscape dashboard. After DashboardViewModel loads the data, tiles are inflated and
 * placed side by side in a horizontal scroll row by ArrangeTileMargins. All inline video tiles
 * share one SimpleExoPlayer: a play handler sets contentUri and the tile's controller and calls
 * PreparePlayer, while the Stop methods, the completion handlers and ReleasePlayer tear it down
 * and log watch time. The isOn flags mark the active tile, and the WasPlaying flags let
 * CheckIfVideosPlaying restart it after a pause or a cast. Two one-second timers run a live-event
 * countdown and count seconds of real playback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.MediaRouter.App;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Metadata;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.Text;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Util;
using Com.Google.Android.Exoplayer2.Video;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Firebase.Crashlytics;
using FFImageLoading.Cross;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;
using AndroidX.Core.Content;
using Color = Android.Graphics.Color;
using AndroidX.Core.App;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.Views;
using AndroidX.Work;
using Microsoft.Maui.ApplicationModel;
using AndroidX.RecyclerView.Widget;
using AlertDialog = Android.App.AlertDialog;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using MvvmCross.Commands;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SensorLandscape allows either landscape direction. Orientation, screen size and keyboard
    /// changes are listed in ConfigurationChanges, so Android does not recreate the activity for
    /// them. The shared player, the running timers and the built tiles therefore survive a turn
    /// between the two landscape sides.
    /// </summary>
    [Activity(Label = "Dashboard", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden, Theme = "@style/CastTheme")]
    public class DashboardView : BaseOActivity, ViewTreeObserver.IOnScrollChangedListener, ViewTreeObserver.IOnGlobalLayoutListener, IPlayer.IListener, ICastHelperStateListener
    {
        /// <summary>
        /// Typed copy of the MvvmCross view model, assigned once in OnCreate. The tile lookups read
        /// viewModel.DashboardTiles, and the scorecard, gift message and program completion read
        /// viewModel.AllDashboardData. Both must be loaded by GetDashboard before DisplayUI runs.
        /// </summary>
        DashboardViewModel viewModel;

        /// <summary>
        /// Stays null until SetExoVideoUri is given a cast URL. Its OnRemoteMedia value tells the
        /// touch handlers, the analytic timer and the Stop methods whether playback is on the cast
        /// device rather than on the local player.
        /// </summary>
        CastHelper castHelper;
        /// <summary>
        /// One cast button for each fixed video tile, taken from that tile's layout when it is
        /// built. CheckIfVideosPlaying redoes the cast setup for a tile only when that tile's
        /// button field is non-null.
        /// </summary>
        MediaRouteButton mediaRouteButtonTv;
        MediaRouteButton mediaRouteButtonNut;
        MediaRouteButton mediaRouteButtonNews;
        MediaRouteButton mediaRouteButtonGetStarted;
        /// <summary>
        /// Cast controls built by OnCastStarted inside the stored cast root. The Stop methods and
        /// OnCastStopped dispose of them, and the ?. on those calls covers tiles that were never
        /// cast.
        /// </summary>
        RemoteMediaController remoteMediaController;

        /// <summary>
        /// Resolved in OnCreate and set to null at the end of OnDestroy, after both subscriptions
        /// have been removed.
        /// </summary>
        private IMvxMessenger messenger;
        /// <summary>
        /// Tokens of the alert and close-session subscriptions made in OnCreate. OnDestroy passes
        /// them back to Unsubscribe.
        /// </summary>
        private MvxSubscriptionToken _token2, _token3;

        /// <summary>
        /// The one player shared by every video tile. It is null whenever no video is loaded,
        /// between ReleasePlayer and the next PreparePlayer, and the play handlers build a new one
        /// only while it is null. The methods that read its Duration or CurrentPosition check it
        /// for null first.
        /// </summary>
        SimpleExoPlayer simpleExoPlayer;
        /// <summary>
        /// Player views of the four fixed video tiles, assigned when each tile is built. Custom
        /// tiles keep no field of their own; their player views are found again by id in
        /// listCustomChildView.
        /// </summary>
        PlayerView playerViewGetStarted;
        PlayerView playerViewPriveRen;
        PlayerView playerViewDdpNews;
        PlayerView playerViewDdpNut;

        /// <summary>
        /// Built again on every PreparePlayer call and handed to the tile's controller.
        /// OnTracksChanged reads its CurrentMappedTrackInfo before it asks a controller to refresh.
        /// </summary>
        DefaultTrackSelector trackSelector;
        /// <summary>
        /// The track groups last handed to a controller. OnTracksChanged acts only when the
        /// incoming groups differ from this value.
        /// </summary>
        TrackGroupArray lastSeenTrackGroupArray;

        /// <summary>
        /// One controller for each tile type, replaced each time that tile's video starts.
        /// ReleasePlayer and OnTracksChanged test them in the fixed order TV, nutrition, news, get
        /// started, custom, and each acts on the first non-null one.
        /// </summary>
        ExoMediaController getStartedMediaController;
        ExoMediaController nutritionMediaController;
        ExoMediaController newsMediaController;
        ExoMediaController tvMediaController;
        ExoMediaController customMediaController;

        /// <summary>
        /// Stream address of the video being started. Each play handler sets it before
        /// PreparePlayer, because GetMediaSource builds the media item from it when a new player is
        /// prepared.
        /// </summary>
        global::Android.Net.Uri contentUri;
        /// <summary>
        /// The play handlers set this from the URL, but GetMediaSource derives it again from
        /// contentUri before it chooses a source, so the value set there is the one used.
        /// </summary>
        VideoPlayer.MediaContentType contentType;

        /// <summary>
        /// Custom tile views in the order ShowCustom built them. Index i in this list,
        /// customTiles[i] and the Tag on tile i's views all name the same tile, and
        /// BtnPlayCustom_Click relies on this to find the tapped tile's views.
        /// </summary>
        readonly List<View> listCustomChildView = new List<View>();

        /// <summary>
        /// Tile models that DisplayUI and ShowTiles find in viewModel.DashboardTiles. A null model
        /// means that tile was not built. The Stop methods, scroll checks and click handlers test
        /// these models before touching the tile's views.
        /// </summary>
        DashboardTileModel getStarted;
        DashboardTileModel nextWorkout;
        DashboardTileModel nextLiveWorkout;
        DashboardTileModel priveRen;
        DashboardTileModel ddpNews;
        DashboardTileModel ddpNut;
        DashboardTileModel ddpAlarmTile;
        List<DashboardTileModel> customTiles;
        /// <summary>
        /// The custom tile handled most recently. ShowCustom sets it while building, which leaves
        /// it on the last custom tile. BtnPlayCustom_Click then sets it to the tapped tile, and the
        /// custom stop, completion and resume code read their data from it.
        /// </summary>
        DashboardTileModel customTileItem;

        /// <summary>
        /// Null whenever no countdown is running. OnResume and ShowNextLiveWorkout start it only
        /// while it is null, and OnPause and OnTick dispose of it and set it back to null, so a
        /// later start is allowed.
        /// </summary>
        System.Threading.Timer countdownTimer;
        /// <summary>
        /// Follows the same rule, where null means stopped. OnResume or PreparePlayer start it
        /// while it is null, and OnPause disposes of it and sets it to null.
        /// </summary>
        System.Threading.Timer analyticTimer;
        /// <summary>
        /// Start of the next live event in device local time. ShowNextLiveWorkout sets it, OnResume
        /// shifts it when the time zone changes, and OnTick counts down to it.
        /// </summary>
        DateTime startTime;
        /// <summary>
        /// Time of the next alarm. GetNextAlarm writes it as a side effect, and the callers read it
        /// right after that call to build the weekday label.
        /// </summary>
        DateTime date;

        /// <summary>
        /// True only between building a new player and calling Prepare on it in PreparePlayer, so a
        /// reused player is not prepared again.
        /// </summary>
        bool playerNeedsPrepare = false;
        /// <summary>
        /// Resume flag of the get started tile; the four flags below do the same for the TV, news,
        /// nutrition and custom tiles. They are set by OnPause, by OnCastStarted or by the
        /// full-screen start on normal screens. CheckIfVideosPlaying consumes and clears them, and
        /// the VideoPlayer end message clears all of them at once.
        /// </summary>
        bool videoWasPlaying = false;
        bool priveRenVideoWasPlaying;
        bool newsVideoWasPlaying;
        bool ddpNutVideoWasPlaying;
        bool customWasPlaying;

        /// <summary>
        /// Each flag marks the tile whose video was started last. The completion handlers, StopTv
        /// and StopCustom log only while the tile's flag is set, and they clear it first so one
        /// playback is logged once. OnCastStarted and OnCastStopped pick the tile from these flags
        /// in a fixed order.
        /// </summary>
        bool isOnPriveRen, isOnNutrition, isOnNews, isOnGetStarted, isOnCustom;
        /// <summary>
        /// Set the first time custom tiles are built. Later ShowTiles runs, such as the one after
        /// an error refresh, do not add them again, so listCustomChildView gets no duplicates.
        /// </summary>
        bool isCustomDisplayed;

        /// <summary>
        /// Child positions of the video tiles in rlContentLayout, counting from 1, set by
        /// ArrangeTileMargins. A tile that was never added keeps 0, and customOrdinal holds the
        /// position of the last custom tile added.
        /// </summary>
        int newsOrdinal = 0, tvOrdinal = 0, getStartedOrdinal = 0, nutOrdinal = 0, customOrdinal = 0;
        /// <summary>
        /// scrollHeight is the scroll row's height in pixels, read in OnGlobalLayout. tileWidth is
        /// 16:9 of that height, stored by ArrangeTileMargins for the range checks in
        /// OnScrollChanged.
        /// </summary>
        int scrollHeight = 0, tileWidth = 0;
        /// <summary>
        /// The last ScrollX handled, so OnScrollChanged skips callbacks in which the position did
        /// not change.
        /// </summary>
        int previousScroll = 0;

        /// <summary>
        /// Player position in milliseconds at the previous analytic tick. A tick counts only when
        /// the new position differs from this one.
        /// </summary>
        int oldDuration = 0;
        /// <summary>
        /// Whole seconds of real playback counted by OnTickAnalytic. The scroll handler and the
        /// completion handlers pass this value to LogAnalytics as the played time.
        /// </summary>
        int currentDuration = 0;

        /// <summary>
        /// Static, so it is not tied to one activity instance. OnDestroy disposes of it and sets it
        /// to null.
        /// </summary>
        public static Handler MessageHandler { get; set; }
        /// <summary>
        /// Resolved from the MvvmCross container in OnCreate, before
        /// AddProgramToCalendarInDashboard reads the stored DefaultCalendar rows through it.
        /// </summary>
        public IDatabaseService DBService { get; set; }
        /// <summary>
        /// DateTime.MinValue means no start has been recorded yet. Every place that sets this value
        /// tests for MinValue first, so only the earliest start is kept.
        /// </summary>
        static DateTime VideoStartTime { get; set; }
        /// <summary>
        /// Position in milliseconds for the next new player. ReleasePlayer and OnCastStopped write
        /// it, PreparePlayer seeks a new player to it, and the TV and custom play paths set it to 0
        /// first.
        /// </summary>
        static long PlayerPosition { get; set; }

        Button btnAlarm;
        Button btnScoreCard;

        /// <summary>
        /// Full-screen buttons of the fixed video tiles, plus the news link button. Each
        /// full-screen button forwards to its tile controller's BtnFullscreen_Click.
        /// </summary>
        ImageButton ibFull, ibFullTv, ibFullNews, ibNewsLink, ibFullNut;

        /// <summary>
        /// tvDays to tvSeconds are the countdown digit views that OnTick writes. The two alarm
        /// texts belong to the alarm tile, and the last four views belong to the scorecard row.
        /// </summary>
        TextView tvDays, tvHours, tvMinutes, tvSeconds, tvAlarmText, tvNextAlarm, tvPoints, tvRankText, tvRank, tvTotalUsers;

        HorizontalScrollView horizontalScrollView;

        /// <summary>
        /// Overlay images of the fixed tiles. They cover the player view until play starts, and the
        /// Stop and completion methods make them visible again.
        /// </summary>
        ImageView ivLoading, ivLoadingTv, ivPriveRen, ivDdpNews, ivLoadingNews, ivLoadingNut, ivNut;
        MvxCachedImageView ivGetStartedThumbnail, ivPriveRenThumbnail, ivDdpNewsThumbnail, ivNutThumbnail, ivAlarmThumbnail, ivNextUpThumbnail, ivLiveThumbnail;
        /// <summary>
        /// Buffering spinners of the fixed tiles. OnPlayerStateChanged shows or hides them all
        /// together, along with every custom tile's spinner.
        /// </summary>
        ProgressBar pbNews, pbTv, pbGetStarted, pbNut;

        /// <summary>
        /// Shows the news hyperlink over the tile row. IbLink_Click opens it, and OnBackPressed and
        /// IbCloseWeb_Click hide it and show the tile row again.
        /// </summary>
        WebView wvDash;

        /// <summary>
        /// Containers taken from each tile's layout. The rlVidFrame views take the touches that
        /// show controls, the rlMediaController views hold the cast controls and the full-screen
        /// button, and the root frame views are handed to the cast helper.
        /// </summary>
        RelativeLayout rlMediaController, rlMediaControllerNews, rlMediaControllerTv, rlMediaControllerNut;
        RelativeLayout rlRoot, rlContentLayout, rlVidFrame, rlVidFramePriveRen, rlVidFrameDdpNews, rlVidFrameNut;

        FrameLayout flGetStartedRoot, flPriveRenRoot, flDdpNewsRoot, flDdpNutRoot;

        LinearLayout llScoreCard;
        /// <summary>
        /// Play and detail buttons of the tiles. The Stop methods take an invisible play button as
        /// the sign that its tile's video was started.
        /// </summary>
        View ibShowNextUpDetails, ibShowLiveDetails, btnPlayNutrition, btnPlayDdpNews, btnPlayGetStart, btnPlayPriveRen, btnNewsBack, btnNewsForward, ibCloseWeb;

        /// <summary>
        /// Views of the tile last passed to SetExoVideoUri. OnCastStarted builds the
        /// RemoteMediaController in rootForCast, hides playerViewForCast and shows
        /// mediaControllerLayoutForCast.
        /// </summary>
        PlayerView playerViewForCast;
        ViewGroup rootForCast;
        ViewGroup mediaControllerLayoutForCast;

        /// <summary>
        /// Startup order matters. The app is restarted if it is not initialized, the dashboard is
        /// loaded, and users on program 1 go to program selection before any tiles are drawn.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A process restored without app initialization cannot use the session state below, so
            // the app restarts instead.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            // Resolved before the calendar step below, which reads the DefaultCalendar rows
            // through DBService.
            DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();

            // The layout must be set before any of the FindViewById calls below, which would
            // otherwise find no views.
            SetContentView(Resource.Layout.Dashboard);
            // DisplayUI dismisses this loading dialog on each of its return paths.
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // A blank or empty nickname is replaced by the user's name.
            if (string.IsNullOrWhiteSpace(SecurityContext.Nickname))
                SecurityContext.Nickname = SecurityContext.Name;

            // Setup drawables.
            if (Session.AreImagesCreated is false)
            {
                // AreImagesCreated makes these four setups run once; later dashboard instances
                // skip them and reuse what Session already holds.
                Session.SetupDashboardImages(this);
                Session.SetupVideoDetailsImages(this);
                Session.SetupVideosImages(this);
                Session.SetupCustomSummaryImages(this);
                Session.AreImagesCreated = true;
            }

            // Marks the first side menu entry as selected. BtnScoreCard_Click changes it to 3
            // before leaving.
            CustomAdapter.SelectedMenu = 0;
            // Records the zone in effect now, so that OnResume can notice a later change and shift
            // the live event's start time.
            Session.AppTimeZone = TimeZoneInfo.Local;
            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // SubscribeOnMainThread delivers both messages on the UI thread, so their handlers can
            // show dialogs and finish the activity directly.
            _token2 = messenger.SubscribeOnMainThread<AlertMessage>(ShowForbiddenContentDialog);
            _token3 = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);

            rlRoot = FindViewById<RelativeLayout>(Resource.Id.rlRoot);
            TextView tvPointsTextDash = FindViewById<TextView>(Resource.Id.tvPointsTextDash);
            horizontalScrollView = FindViewById<HorizontalScrollView>(Resource.Id.horizontalScrollView);
            rlContentLayout = FindViewById<RelativeLayout>(Resource.Id.rlContentLayout);
            tvPoints = FindViewById<TextView>(Resource.Id.tvPoints);
            llScoreCard = FindViewById<LinearLayout>(Resource.Id.llSceorecard);
            tvRankText = FindViewById<TextView>(Resource.Id.tvRankText);
            tvRank = FindViewById<TextView>(Resource.Id.tvRank);
            tvTotalUsers = FindViewById<TextView>(Resource.Id.tvTotalUsers);

            wvDash = FindViewById<WebView>(Resource.Id.wvDash);
            ibCloseWeb = FindViewById(Resource.Id.ibCloseWeb);
            btnNewsBack = FindViewById(Resource.Id.btnNewsBack);
            btnNewsForward = FindViewById(Resource.Id.btnNewsForward);

            btnScoreCard = FindViewById<Button>(Resource.Id.btnScoreCard);

            // The web view, its close button and its arrows start hidden; only IbLink_Click shows
            // them.
            btnNewsBack.Visibility = btnNewsForward.Visibility = wvDash.Visibility = ibCloseWeb.Visibility = ViewStates.Gone;
            // Scroll changes reach OnScrollChanged, which stops videos whose tile leaves the
            // visible range. The global layout listener reads the row height that sets the tile
            // width, then removes itself.
            horizontalScrollView.ViewTreeObserver.AddOnScrollChangedListener(this);
            rlRoot.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            btnScoreCard.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            tvPoints.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            tvPointsTextDash.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            tvRankText.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            tvRank.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            tvTotalUsers.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);

            // Placeholder figures shown until DisplayUI writes the real scorecard. The n0 format
            // adds group separators and no decimals, so 999999999 shows as 999,999,999 in an en-US
            // culture.
            tvPoints.Text = string.Format("{0:n0}", 999999999);
            tvRank.Text = string.Format("{0:n0}", 99999);
            tvTotalUsers.Text = string.Format("{0:n0}", 99999);

            var blue = Color.ParseColor("#2ba9e0");
            tvPoints.SetTextColor(blue);
            tvRank.SetTextColor(blue);
            tvTotalUsers.SetTextColor(blue);

            // Cast once here; later code reads the typed field instead of ViewModel.
            viewModel = (DashboardViewModel)ViewModel;

            // The calendar work runs synchronously here, before the dashboard request, using the
            // calendar flags already held in SessionContext.
            AddProgramToCalendarInDashboard();
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // Notification permission is requested at runtime on API 33 and above. Only request
            // code 176 is handled in OnRequestPermissionsResult.
            if ((int)Build.VERSION.SdkInt >= 33) {
                RequestPermissions(PermissionHelper.notificationPermissions, 177);
			}

			// Everything below reads viewModel.AllDashboardData or DashboardTiles, so the
			// dashboard must finish loading before the program check and DisplayUI.
			await viewModel.GetDashboard();

			// ProgramId 1 sends the user to program selection. The early return skips DisplayUI,
			// the version check and the referral dialog.
			bool hasUserDefaultProgram = SecurityContext.ProgramId == 1;
			// The |= keeps a gift flag that is already set, even when this response has no gift
			// message.
			SessionContext.HasUserGiftSubscription |= viewModel.AllDashboardData != null && !string.IsNullOrEmpty(viewModel.AllDashboardData.GiftSubscriptionMessage);
			// The ?. chain keeps this false when the view model or its data is missing. An empty
			// message also counts as no subscription.
			bool hasUserGrouponSubscription = !string.IsNullOrEmpty(viewModel?.AllDashboardData?.GrouponSubscriptionMessage);

            RegisterUserIdToCrashlytics();

            if (hasUserDefaultProgram)
            {
				// The gift or Groupon dialog is shown first, and program selection runs from its
				// positive button.
				if (SessionContext.HasUserGiftSubscription || hasUserGrouponSubscription)
				{
					if (SessionContext.HasUserGiftSubscription)
						ShowGiftSubscriptionDialog(() => CheckDefaultProgram());
					else
						ShowGrouponSubscriptionDialog(() => CheckDefaultProgram());
				} else {
					CheckDefaultProgram();
				}

                return;
            }

            // When coming back from program selection, DisplayUI is not called here.
            if (Session.FromSelection is false)
            {
                await DisplayUI();
            }

            // An unsupported version logs the user out. A supported version that was not yet
            // checked only gets a recommendation.
            if (SessionContext.IsAppVersionSupported is false)
            {
                TriggerLogout();
                Finish();
            }
            else if (SessionContext.IsVersionAlreadyChecked is false)
            {
                PopupHelper.ShowRecommendVersionDialog(this);
            }

            // Runs after the tiles are drawn and the version is checked, so any referral dialog
            // opens over the built dashboard.
            await ShowReferralDialog();

            // The view model decides whether the rating prompt is due. It is the last step of
            // startup.
            if(viewModel.ShouldRatePopupDisplay()) {
                AppRater.ShowLoveDialog(this, viewModel, analyticsService);
            }

        }
        /// <summary>
        /// Forwards the result to MAUI Essentials first, so its pending permission requests
        /// complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            switch (requestCode)
            {
                case 176:
                    // Request 176 expects exactly two results, and both must be granted before the
                    // program is added to the calendar.
                    if (grantResults.Length != 2) {
                        break;
                    }

                    if (grantResults[0] == Permission.Granted &&
                        grantResults[1] == Permission.Granted)
                    {
                        // Granting both permissions is not enough on its own: the calendar
                        // reminder setting must also be on before the permission is recorded and
                        // the whole program is written to the calendar.
                        if (SessionContext.IsCalendarReminderOn)
                        {
                            SessionContext.CalendarPermissionGranted = true;
                            AddWholeProgramToCalendar();
                        }
                    }
                    break;

            }
        }
        /// <summary>
        /// Restores what OnPause stopped. It offers to resume an unfinished workout or follows a
        /// live deep link, then wires the retry and VideoPlayer callbacks, refreshes the alarm tile
        /// and restarts the countdown and analytic timers. Last, it restarts any tile whose resume
        /// flag is set.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Reloads any unfinished workout on every resume, so the prompt returns after each
            // trip to another screen.
            SessionContext.SavedWorkout = databaseService.GetItem<UnfinishedWorkout>(x => SecurityContext.UserId == x.UserId);

            if (SessionContext.SavedWorkout != null)
            {
                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.strPendingWorkoutDialogMessage), GetString(Resource.String.strDialogTitle),
                      "Yes", async delegate
                      {
                          // Resumes the saved workout by type: next-up, custom, or otherwise live.
                          if (SessionContext.SavedWorkout.WorkoutType == WorkoutTypes.NextUp)
                          {
                              // Both saved ids must have values here, because .Value throws
                              // InvalidOperationException on an empty nullable.
                              viewModel.NextUpWorkoutId = SessionContext.SavedWorkout.VideoId.Value;
                              viewModel.UserProgramId = SessionContext.SavedWorkout.UserProgramVideoId.Value;
                              viewModel.PreviousSection = SessionContext.SavedWorkout.PreviousSection;
                              // The command reads the ids set just above, so they must be assigned
                              // before Execute.
                              viewModel.ShowWorkoutDetailCommand.Execute();
                          }
                          else if (SessionContext.SavedWorkout.WorkoutType == WorkoutTypes.Custom)
                          {
                              // A custom workout is reopened through its own detail screen, and no
                              // ids are passed from here.
                              await NavigateTo<CustomVideoDetailViewModel>();
                          }
                          else
                          {
                              viewModel.LiveWorkoutId = SessionContext.SavedWorkout.VideoId.Value;
                              viewModel.ShowLiveWorkoutDetailCommand.Execute();
                          }
                      },
                       "No", delegate
                       {
                           // Declining removes the saved workout. A pending deep link to a live
                           // workout is then followed.
                           databaseService.DeleteItem(SessionContext.SavedWorkout);
                           SessionContext.SavedWorkout = null;

                           if (SessionContext.DeepLinkingMessageContent != null && 
                                SessionContext.DeepLinkingMessageContent.ContentId != 0 && 
                                SessionContext.DeepLinkingMessageContent.ContentType != null && 
                                SessionContext.DeepLinkingMessageContent.ContentType.ToLower().Equals("live"))
                           {
                               viewModel.LiveWorkoutId = SessionContext.DeepLinkingMessageContent.ContentId;
                               SessionContext.DeepLinkingMessageContent = null;
                               viewModel.ShowLiveWorkoutDetailCommand.Execute();
                           }
                       });
            }
            else {
                // A live deep link is followed only when it has a non-zero id and the content type
                // "live", compared case-insensitively. It is cleared before navigating, so it
                // fires once.
                if (SessionContext.DeepLinkingMessageContent != null &&
                                SessionContext.DeepLinkingMessageContent.ContentId != 0 &&
                                SessionContext.DeepLinkingMessageContent.ContentType != null &&
                                SessionContext.DeepLinkingMessageContent.ContentType.ToLower().Equals("live")) {
                    viewModel.LiveWorkoutId = SessionContext.DeepLinkingMessageContent.ContentId;
                    SessionContext.DeepLinkingMessageContent = null;
                    viewModel.ShowLiveWorkoutDetailCommand.Execute();
                }
            }

            // Checked on every resume, not only at startup, so an unsupported version also logs
            // out after the app comes back from the background.
            if (SessionContext.IsAppVersionSupported is false)
            {
                TriggerLogout();
                Finish();
            }
            else
            {
                // Added here and removed in OnPause, so only the visible dashboard responds to the
                // error screen's retry.
                ErrorHandling.Refresh += ErrorHandling_Refresh;
                // VideoPlayer sends this message when it finishes. Any What other than 3 is
                // treated as an end of playback: it clears all resume flags and hands the played
                // and total durations to every tile's Stop method. Each Stop method decides for
                // itself whether its tile was active.
                VideoPlayer.MessageHandler = new Handler((Message message) =>
                {
                    if (message.What != 3)
                    {
                        videoWasPlaying = priveRenVideoWasPlaying = newsVideoWasPlaying = ddpNutVideoWasPlaying = customWasPlaying = false;

                        // playedDuration is in seconds, as counted by the sender. totalDuration is
                        // in milliseconds, and the Stop methods divide it by 1000.
                        var playedDuration = message.Data.GetInt("playedDuration");
                        var totalDuration = message.Data.GetInt("totalDuration");

                        StopTv(playedDuration, totalDuration);
                        StopNutrition(playedDuration, totalDuration);
                        StopNews(playedDuration, totalDuration);
                        StopGetStarted(playedDuration, totalDuration);
                        StopCustom(playedDuration, totalDuration);
                    }
                });

                // FromSelection is set when the user arrives back from program selection. The
                // toast shows once, and clearing the flag also lets a later OnCreate call
                // DisplayUI.
                if (Session.FromSelection)
                {
                    Toast.MakeText(this, GetString(Resource.String.from_dashboard), ToastLength.Long).Show();
                    Session.FromSelection = false;
                }

                // The alarm tile is refreshed on resume because the alarm app may have been
                // installed or changed meanwhile.
                if (ddpAlarmTile != null)
                {
                    if (!IsAppInstalled())
                    {
                        tvAlarmText.Text = "AVAILABLE ON GOOGLE PLAY:";
                        btnAlarm.Text = "DOWNLOAD APP";
                    }
                    else
                    {
                        btnAlarm.Text = GetString(Resource.String.set_alarm_btn_label);
                        string nextAlarm = GetNextAlarm();

                        if (!string.IsNullOrWhiteSpace(nextAlarm))
                        {
                            tvAlarmText.Text = GetString(Resource.String.your_next_alarm_is);
                            // date is filled in as a side effect of GetNextAlarm, so it must be
                            // called first. Example: a Tuesday alarm shows "@ 7:00 AM on Tue".
                            tvNextAlarm.Text = "@ " + nextAlarm + " on " + date.DayOfWeek.ToString().Substring(0, 3);
                        }
                        else
                        {
                            tvAlarmText.Text = GetString(Resource.String.no_alarm_set);
                        }
                    }
                }

                // Restarts the countdown that OnPause stopped, but only if no timer is running.
                if (nextLiveWorkout?.LiveWorkout != null && countdownTimer == null)
                {
                    TimeZoneInfo tziCurrent = TimeZoneInfo.Local;

                    // If the device's base UTC offset changed since the start time was stored, the
                    // start time is moved into the new zone. Example: 18:00 stored at UTC+2
                    // becomes 16:00 at UTC+0.
                    if (!Session.AppTimeZone.BaseUtcOffset.Equals(tziCurrent.BaseUtcOffset))
                    {
                        if (nextLiveWorkout != null)
                        {
                            // The shifted time is stored both in the model and in startTime, which
                            // OnTick reads.
                            nextLiveWorkout.LiveWorkout.EventStartTime = startTime  = TimeZoneInfo.ConvertTime(nextLiveWorkout.LiveWorkout.EventStartTime, Session.AppTimeZone, tziCurrent);
                        }
                        // Saving the new zone means each zone change is applied once, not again on
                        // every later resume.
                        Session.AppTimeZone = tziCurrent;
                    }

                    // The first tick fires at once and later ticks every second on a thread-pool
                    // thread. OnTick moves UI work to the main thread.
                    countdownTimer = new System.Threading.Timer(new TimerCallback(OnTick), null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                }

                // Restarts any tile whose resume flag was set by OnPause, OnCastStarted or a
                // full-screen start. A new player seeks to the PlayerPosition that ReleasePlayer
                // saved, so playback continues where it stopped.
                CheckIfVideosPlaying();

                // VideoStartTime is static and set only once, so the viewing time in LogAnalytics
                // is measured from the first playback start.
                if (VideoStartTime == DateTime.MinValue)
                    VideoStartTime = DateTime.Now;

                // Hides the spinners of every tile, fixed and custom. The null checks cover tiles
                // that were never built.
                if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
                if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
                if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
                if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;

                foreach (View c in listCustomChildView)
                {
                    ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                    if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
                }

                // Paired with the -= in OnPause, so resuming does not add the handler twice.
                btnScoreCard.Click += BtnScoreCard_Click;

                // Started only while the field is null, so resuming after PreparePlayer has
                // already started a timer does not leave two analytic timers running.
                if (analyticTimer == null)
                {
                    analyticTimer = new System.Threading.Timer(new TimerCallback(OnTickAnalytic), null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));

                }
            }
        }
        /// <summary>
        /// The "was playing" flags must be captured before ReleasePlayer, because releasing nulls
        /// the player and PlayWhenReady could no longer be read. OnResume reads these flags to
        /// resume the same tile.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            // Disposing of the countdown and setting it to null lets OnResume start a fresh one,
            // using the time zone in effect then.
            if (countdownTimer != null)
            {
                countdownTimer.Dispose();
				countdownTimer = null;
            }

            if (analyticTimer != null)
            {
                analyticTimer.Dispose();
				analyticTimer = null;
            }

            ErrorHandling.Refresh -= ErrorHandling_Refresh;

            if (playerViewGetStarted?.Player?.PlayWhenReady == true)
            {
                videoWasPlaying = true;
            }

            if (playerViewPriveRen?.Player?.PlayWhenReady == true)
            {
                priveRenVideoWasPlaying = true;
            }

            if (playerViewDdpNews?.Player?.PlayWhenReady == true)
            {
                newsVideoWasPlaying = true;
            }

            if (playerViewDdpNut?.Player?.PlayWhenReady == true)
            {
                ddpNutVideoWasPlaying = true;
            }

            // A single customWasPlaying flag does not record which custom tile was playing.
            // CheckIfVideosPlaying takes the video data from customTileItem instead.
            foreach (View c in listCustomChildView)
            {
                PlayerView playerViewCustom = c.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);

                if (playerViewCustom?.Player?.PlayWhenReady == true)
                {
                    customWasPlaying = true;
                }
            }

            // Saves the playback position into PlayerPosition so the next PreparePlayer resumes
            // from it.
            ReleasePlayer();

            // Ends the cast session when the screen is left. The ?. covers screens where no tile
            // with a cast URL was played.
            castHelper?.Release();

            btnScoreCard.Click -= BtnScoreCard_Click;
        }
        /// <summary>
        /// Handlers are removed inside a try block because any tile view may never have been
        /// inflated, and its field is then null. The first exception skips the remaining removals.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Clears the static handler so VideoPlayer no longer calls into this closed activity.
            VideoPlayer.MessageHandler = null;

            // The static handler is disposed of and cleared together with this activity.
            MessageHandler?.Dispose();
            MessageHandler = null;

            // Unsubscribing with the stored tokens stops alert and close-session messages from
            // reaching this destroyed activity.
            messenger?.Unsubscribe<AlertMessage>(_token2);
            messenger?.Unsubscribe<CloseSessionMessage>(_token3);

            try
            {
                btnPlayGetStart.Click -= IbPlayGetStart_Click;
                rlVidFrame.Touch -= RlVidFrame_Touch;
                ibFull.Click -= IbFull_Click;

                btnAlarm.Click -= BtnAlarm_Click;

                btnPlayNutrition.Click -= BtnPlayNutrition_Click;
                rlVidFrameNut.Touch -= RlVidFrameNut_Touch;
                ibFullNut.Click -= IbFullNut_Click;

                ibShowNextUpDetails.Click -= IbShowNextUpDetails_Click;
                ibShowLiveDetails.Click -= IbShowLiveDetails_Click;

                btnPlayDdpNews.Click -= BtnPlayDdpNews_Click;
                rlVidFrameDdpNews.Touch -= RlVidFrameDdpNews_Touch;
                ibFullNews.Click -= IbFullNews_Click;
                ibNewsLink.Click -= IbLink_Click;
                ibCloseWeb.Click -= IbCloseWeb_Click;

                btnPlayPriveRen.Click -= BtnPlayPriveRen_Click;
                rlVidFramePriveRen.Touch -= RlVidFramePriveRen_Touch;
                ibFullTv.Click -= IbFullTv_Click;

                // Remove custom handlers.

                foreach (View c in listCustomChildView)
                {
                    RelativeLayout rlVidFrameCustom = c.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
                    ImageButton ibFullCustom = c.FindViewById<ImageButton>(Resource.Id.ibFull);
                    MvxCachedImageView ivDdpCustom = c.FindViewById<MvxCachedImageView>(Resource.Id.ivDdpCustom);
                    View btnPlayCustom = c.FindViewById(Resource.Id.btnPlayCustom);

                    rlVidFrameCustom.Touch -= RlVidFrameCustom_Touch;
                    ibFullCustom.Click -= IbFullCustom_Click;
                    btnPlayCustom.Click -= BtnPlayCustom_Click;
                    // The image check comes after the handler removals, so a custom tile without
                    // that image still loses all three handlers.
                    if (ivDdpCustom == null) continue;
                    ivDdpCustom.SetImageDrawable(null);
                    ivDdpCustom?.Dispose();
                }
            }
            catch (Exception ex)
            {
            }

            // Releases any player that exists at this point. ReleasePlayer does nothing when
            // OnPause has already released the player.
            ReleasePlayer();

            // Each thumbnail drops its drawable, releases its managed peer and is set to null, so
            // later code sees null instead of a disposed view.
            ivLiveThumbnail?.SetImageDrawable(null);
            ivLiveThumbnail?.Dispose();
            ivLiveThumbnail = null;

            ivNextUpThumbnail?.SetImageDrawable(null);
            ivNextUpThumbnail?.Dispose();
            ivNextUpThumbnail = null;

            ivAlarmThumbnail?.SetImageDrawable(null);
            ivAlarmThumbnail?.Dispose();
            ivAlarmThumbnail = null;

            ivNutThumbnail?.SetImageDrawable(null);
            ivNutThumbnail?.Dispose();
            ivNutThumbnail = null;

            ivPriveRenThumbnail?.SetImageDrawable(null);
            ivPriveRenThumbnail?.Dispose();
            ivPriveRenThumbnail = null;

            // Removing the tile views lets them and their images be collected.
            rlContentLayout?.RemoveAllViews();

            // Removed here as well, for the case where OnGlobalLayout never ran and so never
            // removed the listener itself.
            rlRoot?.ViewTreeObserver?.RemoveOnGlobalLayoutListener(this);

            castHelper?.Release();

            messenger = null;
        }
        /// <summary>
        /// Back first closes the news web page and only then leaves the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            // If WebView is shown...

            if (wvDash.Visibility == ViewStates.Visible)
            {
                // Shows the tile row again that IbLink_Click hid.
                horizontalScrollView.Visibility = ViewStates.Visible;
                wvDash.Visibility = ViewStates.Gone;
            }
            else
            {
                // base.OnBackPressed finishes the activity, and the soft keyboard is then hidden.
                base.OnBackPressed();
                LayoutMethods.HideSoftInput(this);
            }
        }
        /// <summary>
        /// Works out whether each playing tile has scrolled out of range and stops it. ScrollX and
        /// the tile positions are in pixels, and a tile's ordinal is the child count right after it
        /// was added. Example: with tileWidth 1280 and newsOrdinal 3, the news video stops once
        /// currentScroll + player width exceeds 3840, or once currentScroll drops below 1280.
        /// </summary>
        public void OnScrollChanged()
        {
            var currentScroll = horizontalScrollView.ScrollX;

            // A scroll callback without movement does nothing, so the controllers are not hidden
            // without need.
            if (currentScroll == previousScroll) return;

            previousScroll = currentScroll;

            // Any real scroll hides the controls of every tile, whichever tile is playing.
            newsMediaController?.HideController();
            tvMediaController?.HideController();
            nutritionMediaController?.HideController();
            getStartedMediaController?.HideController();
            customMediaController?.HideController();

            // One copy is used so that every range check in this call works with the same width.
            var tileWidthCopy = tileWidth;

            if (ddpNews?.News != null)
            {
                if (currentScroll + playerViewDdpNews.Width > newsOrdinal * tileWidthCopy ||
                    currentScroll < ((newsOrdinal - 1) * tileWidthCopy) - tileWidthCopy)
                {
                    // This return leaves the whole method, not just this branch, so the tiles
                    // after it are not checked on this scroll event.
                    if (simpleExoPlayer is null) return;
                    // StopNews returns at once unless the news play button is hidden, so scrolling
                    // past a news tile that is not playing costs only that check.
                    StopNews(currentDuration, (int)simpleExoPlayer.Duration);
                }
            }

            // Stop custom videos.

            foreach (View c in listCustomChildView)
            {
                var playerViewCustom = c.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);

                // Every custom view is checked against the one customOrdinal, which holds the
                // position of the last custom tile added. The check also depends on
                // customTileItem, not on the view being tested.
                if (playerViewCustom != null && customTileItem?.Custom != null)
                {
                    if (currentScroll + playerViewCustom.Width > customOrdinal * tileWidthCopy ||
                        currentScroll < ((customOrdinal - 1) * tileWidthCopy) - tileWidthCopy)
                    {
                        if (simpleExoPlayer is null) return;

                        StopCustom(currentDuration, (int)simpleExoPlayer.Duration);
                    }
                }
            }

            // Which TV check runs depends on whether the dashboard data has a prerequisite. The
            // prerequisite path calls StopTv with its default refresh flag.
            if (viewModel?.AllDashboardData?.PreRequisite != null)
            {
                if (priveRen?.PreRequisite != null)
                {
                    if (currentScroll + playerViewPriveRen.Width > tvOrdinal * tileWidthCopy ||
                        currentScroll < ((tvOrdinal - 1) * tileWidthCopy) - tileWidthCopy)
                    {
                        if (simpleExoPlayer is null) return;

                        StopTv(currentDuration, (int)simpleExoPlayer.Duration);
                    }
                }
            }
            else
            {
                if (priveRen?.TV != null)
                {
                    if (currentScroll + playerViewPriveRen.Width > tvOrdinal * tileWidthCopy ||
                     currentScroll < ((tvOrdinal - 1) * tileWidthCopy) - tileWidthCopy)
                    {
                        if (simpleExoPlayer is null) return;

                        StopTv(currentDuration, (int)simpleExoPlayer.Duration, false);
                    }
                }
            }

            if (ddpNut?.Nutrition != null)
            {
                // Example: with tileWidth 1280 and nutOrdinal 2, the nutrition video stops once
                // currentScroll plus the player width exceeds 2560, or once currentScroll drops
                // below (2 − 1) × 1280 − 1280 = 0.
                if (currentScroll + playerViewDdpNut.Width > nutOrdinal * tileWidthCopy ||
                     currentScroll < ((nutOrdinal - 1) * tileWidthCopy) - tileWidthCopy)
                {
                    if (simpleExoPlayer is null) return;

                    StopNutrition(currentDuration, (int)simpleExoPlayer.Duration);
                }
            }

            if (getStarted?.GetStarted != null)
            {
                if (currentScroll + playerViewGetStarted.Width > getStartedOrdinal * tileWidthCopy ||
                    currentScroll < ((getStartedOrdinal - 1) * tileWidthCopy) - tileWidthCopy)
                {
                    if (simpleExoPlayer is null) return;

                    StopGetStarted(currentDuration, (int)simpleExoPlayer.Duration);
                }
            }
        }
        /// <summary>
        /// Runs once after the first layout to read the scroll view's height, which sets the tile
        /// width, then unregisters itself.
        /// </summary>
        public void OnGlobalLayout()
        {
            // Get height of parent container after the layout has been laid down.

            if (horizontalScrollView != null)
            {
                scrollHeight = horizontalScrollView.Height;
                // The listener was added to rlRoot's observer in OnCreate, so it is removed from
                // that same observer. scrollHeight is set only here, so it keeps this first value.
                rlRoot.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
            }
        }
        /// <summary>
        /// The time left is computed on the timer thread and shown on the UI thread as two-digit
        /// parts. It stops when the truncated total reaches 0. A start time already in the past
        /// leaves the text unchanged.
        /// </summary>
        private void OnTick(object state)
        {
            // The difference is taken on the timer thread before posting, so it reflects the time
            // of the tick rather than the moment the UI thread runs the lambda.
            TimeSpan timeDiff = startTime.Subtract(DateTime.Now);

            RunOnUiThread(() =>
            {
                if (timeDiff.TotalSeconds >= 0)
                {
                    // D2 pads to two digits but does not cut, so 3 days shows as 03 and 123 days
                    // shows as 123.
                    tvDays.Text = timeDiff.Days.ToString("D2");
                    tvHours.Text = timeDiff.Hours.ToString("D2");
                    tvMinutes.Text = timeDiff.Minutes.ToString("D2");
                    tvSeconds.Text = timeDiff.Seconds.ToString("D2");
                }

                // If Countdown reaches 0.

                if ((int)timeDiff.TotalSeconds is 0)
                {
                    // The int cast truncates toward zero, so any difference between −1 and 1
                    // second counts as 0 here. Example: 0.4 seconds left stops the timer on this
                    // tick.
                    countdownTimer.Dispose();
					// A null timer lets OnResume or a rebuilt live tile start a new countdown
					// later.
					countdownTimer = null;
                }
            });
        }
        /// <summary>
        /// Runs every second and counts whole seconds of real playback into currentDuration. A tick
        /// counts only if the position moved since the last tick and is past 1000 ms, so stalls,
        /// pauses and the first second are left out. Example: positions 1500, 2500, 2500, 3500 add
        /// 1, 0 and 1.
        /// </summary>
        private void OnTickAnalytic(object state)
        {
            RunOnUiThread(() =>
            {
                int currentPlayerPosition;

                if (castHelper == null || !castHelper.OnRemoteMedia)
                {
                    // When no cast session is active, the local ExoPlayer is the source of the
                    // position.
                    currentPlayerPosition = simpleExoPlayer != null ? (int)simpleExoPlayer.CurrentPosition : 0;
                    // Read into a local, so the state and PlayWhenReady checks below all use the
                    // same player object.
                    var playerObj = simpleExoPlayer;

                    if (playerObj != null && playerObj.PlaybackState == IPlayer.StateReady && playerObj.PlayWhenReady && oldDuration != currentPlayerPosition && currentPlayerPosition > 1000)
                    {
                        currentDuration++;
                    }
                }
                else
                {
                    // While casting, the position comes from the remote player, so seconds watched
                    // on the cast device still count.
                    currentPlayerPosition = (int)castHelper.GetRemotePlayerCurrentPosition();

                    if (castHelper.CastPlayerState == CastPlayerState.Playing && oldDuration != currentPlayerPosition && currentPlayerPosition > 1000)
                    {
                        currentDuration++;
                    }
                }

                // Remembers this tick's position, so the next tick only counts if the position has
                // moved.
                oldDuration = currentPlayerPosition;
            });
        }
        /// <summary>
        /// The last stored default calendar is used. Calendar events are rebuilt only when a
        /// reprocess is pending and no calendar id is stored; changes are synced whenever calendar
        /// access exists.
        /// </summary>
        public void AddProgramToCalendarInDashboard()
        {
            // An empty id means no default calendar row is stored.
            string calendarId = "";
            List<DefaultCalendar> defaultCalendars = DBService.GetItems<DefaultCalendar>();
            
            if(defaultCalendars.Count > 0)
                calendarId = defaultCalendars[defaultCalendars.Count - 1].CalendarId;
            


            if (SessionContext.CanAccessCalendar)
            {
                if (SessionContext.ReprocessCalendar && string.IsNullOrEmpty(calendarId))
                {
                    // Events from today on are removed and the whole program is written again. The
                    // flag is then cleared, so the rebuild runs once per reprocess request.
                    RemoveAllCalendarEventsFromStartingToday();
                    RemoveCalendarEventsFromCurrentDate();
                    AddWholeProgramToCalendar();
                    SessionContext.ReprocessCalendar = false;
                }

                SyncWorkoutsChangesInDashboard();
            }
        }
        /// <summary>
        /// Runs when the error screen asks for a retry. It reloads the data and redraws the tiles.
        /// </summary>
        async void ErrorHandling_Refresh(object sender, bool e)
        {
            // Reloads and redraws as OnCreate does, but skips the program 1 check, the version
            // check and the referral dialog.
            await viewModel.GetDashboard();

            // The loading dialog is closed before drawing, and DisplayUI closes it again when it
            // returns.
            PopupHelper.DismissLoadingDialog(this);
            await DisplayUI();

            // Repeats OnResume's unfinished-workout prompt. Here the Yes path sets no previous
            // section, and No does not follow a deep link.
            SessionContext.SavedWorkout = databaseService.GetItem<UnfinishedWorkout>(x => SecurityContext.UserId == x.UserId);

            if (SessionContext.SavedWorkout != null)
            {
                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.strPendingWorkoutDialogMessage), GetString(Resource.String.strDialogTitle),
                      "Yes", async delegate
                      {
                          if (SessionContext.SavedWorkout.WorkoutType == WorkoutTypes.NextUp)
                          {
                              viewModel.NextUpWorkoutId = SessionContext.SavedWorkout.VideoId.Value;
                              viewModel.UserProgramId = SessionContext.SavedWorkout.UserProgramVideoId.Value;
                              viewModel.ShowWorkoutDetailCommand.Execute();
                          }
                          else if (SessionContext.SavedWorkout.WorkoutType == WorkoutTypes.Custom)
                          {
                              await NavigateTo<CustomVideoDetailViewModel>();
                          }
                          else
                          {
                              viewModel.LiveWorkoutId = SessionContext.SavedWorkout.VideoId.Value;
                              viewModel.ShowLiveWorkoutDetailCommand.Execute();
                          }
                      },
                       "No", delegate
                       {
                           databaseService.DeleteItem(SessionContext.SavedWorkout);
                           SessionContext.SavedWorkout = null;
                       });
            }
        }
        /// <summary>
        /// On finger down it shows the news controls, unless the video is on the cast device. Any
        /// exception from the controller is swallowed.
        /// </summary>
        private void RlVidFrameDdpNews_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                if (simpleExoPlayer != null && e.Event.Action == MotionEventActions.Down)
                {
                    if (castHelper != null && castHelper.OnRemoteMedia) return;

                    newsMediaController?.ShowController();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Forwards to the news controller's full-screen action. The ?. makes it do nothing before
        /// the news video has been started.
        /// </summary>
        private void IbFullNews_Click(object sender, EventArgs e)
        {
            newsMediaController?.BtnFullscreen_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// Expects nutritionMediaController to exist; BtnPlayNutrition_Click builds it before it
        /// calls this method.
        /// </summary>
        private void IbFullNut_Click(object sender, EventArgs e)
        {
            nutritionMediaController.BtnFullscreen_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// Same rule as the news frame handler: a finger-down touch shows the nutrition controls
        /// when a player exists and nothing is being cast.
        /// </summary>
        private void RlVidFrameNut_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                if (simpleExoPlayer != null && e.Event.Action == MotionEventActions.Down)
                {
                    if (castHelper != null && castHelper.OnRemoteMedia) return;

                    nutritionMediaController?.ShowController();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Expects customMediaController to exist; BtnPlayCustom_Click builds it before it calls
        /// this method.
        /// </summary>
        private void IbFullCustom_Click(object sender, EventArgs e)
        {
            customMediaController.BtnFullscreen_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// Shows the custom tile controls on finger down when a player exists and the video is not
        /// being cast. Exceptions are swallowed, as in the news and nutrition handlers.
        /// </summary>
        private void RlVidFrameCustom_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                if (simpleExoPlayer != null && e.Event.Action == MotionEventActions.Down)
                {
                    if (castHelper != null && castHelper.OnRemoteMedia) return;

                    customMediaController?.ShowController();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The controls are shown only when there is no active cast, a player exists, the activity
        /// is not finishing, the event is a finger-down and a TV controller exists.
        /// </summary>
        private void RlVidFramePriveRen_Touch(object sender, View.TouchEventArgs e)
        {
            if (castHelper != null && castHelper.OnRemoteMedia) return;

            if (simpleExoPlayer != null && !IsFinishing && e.Event.Action == MotionEventActions.Down && tvMediaController != null)
            {
                RunOnUiThread(() =>
                {
                    tvMediaController?.ShowController();
                });
            }
        }
        /// <summary>
        /// Without the alarm app, this opens its Play Store page, using the market scheme first and
        /// the web page if no activity handles it. With the app installed, it launches the app.
        /// </summary>
        private void BtnAlarm_Click(object sender, EventArgs e)
        {
            if (!IsAppInstalled())
            {
                try
                {
                    // The click is logged before the store page is opened.
                    analyticsService.LogClick("AlarmAppDownloadButton");
                    StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=com.fenvetro.alarm.android")));
                }
                catch (ActivityNotFoundException)
                {
                    StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.fenvetro.alarm.android")));
                }
            }
            else
            {
                analyticsService.LogClick("AlarmAppSetAlarmButton");
                var setAlarmOrTimerPackage = "com.fenvetro.alarm.android";
                // This intent serves only as a filter for QueryIntentActivities and is never
                // started, so the extra put on it does not reach the alarm app. LaunchDDPAlarm
                // builds the intent that is actually sent.
                var intent = new Intent(Intent.ActionMain);
                intent.AddCategory(Intent.CategoryLauncher);
                intent.AddFlags(ActivityFlags.NoAnimation);
                intent.PutExtra("FenveTro.Android", 1);
                // Finds the alarm app's launcher activity among all launchers. found starts true
                // for an empty list, so the loop is skipped. Otherwise the loop stops at the first
                // package match, or after the last entry.
                var appList = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.Activities);
                var i = 0;
                var found = appList.Count == 0;

                while (!found)
                {
                    // Package names are compared without regard to case, through ToUpperInvariant
                    // on both sides.
                    found = appList[i].ActivityInfo.PackageName.ToUpperInvariant() == setAlarmOrTimerPackage.ToUpperInvariant();

                    // On a match, i++ is a post-increment, so the entry launched is appList[i]
                    // from before the increment; found is true and the loop ends. Example with
                    // three launchers and no match: i becomes 1, 2 and 3, and found turns true
                    // when i equals Count.
                    if (found)
                        LaunchDDPAlarm(appList[i].ActivityInfo.PackageName, appList[i++].ActivityInfo.Name);
                    else
                        found = appList.Count == ++i;
                }
            }
        }
        /// <summary>
        /// Opens the next-up workout details, or the upgrade prompt when the workout is locked. A
        /// null tile only gets a message asking the user to refresh.
        /// </summary>
        private void IbShowNextUpDetails_Click(object sender, EventArgs e)
        {
            if (nextWorkout == null) {
                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.other_error_occured),
                    GetString(Resource.String.try_refreshing_string), "OK", null);
                return;
            }

            // Offline tiles open without a network check; other tiles need a connection.
            if (!nextWorkout.IsOfflineTile && DownloadSupport.IsNetworkAvailable(this) is false)
            {
                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.exception_network_title),
                    GetString(Resource.String.exception_network_message), "OK");
            }
            else
            {
                // Locked workouts show the upgrade prompt instead of the details.
                if (nextWorkout.ProgramWeek.NextUpWorkout.CanWatch)
                {
                    viewModel.ShowWorkoutDetailCommand.Execute();
                }
                else
                {
                    // null is passed because the dialog method does not read its message argument.
                    ShowForbiddenContentDialog(null);
                }
            }
        }
        /// <summary>
        /// Passes the original sender and arguments on, whereas the news, nutrition and custom
        /// paths pass this and EventArgs.Empty.
        /// </summary>
        private void IbFullTv_Click(object sender, EventArgs e)
        {
            tvMediaController?.BtnFullscreen_Click(sender, e);
        }
        private void IbFull_Click(object sender, EventArgs e)
        {
            getStartedMediaController?.BtnFullscreen_Click(sender, e);
        }
        /// <summary>
        /// SelectedMenu 3 marks the scorecard entry in the side menu. Finish closes the dashboard
        /// once the scorecard screen has been requested.
        /// </summary>
        private void BtnScoreCard_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("ScoreCardButton");

            CustomAdapter.SelectedMenu = 3;
            viewModel.ShowScorecard.Execute();
            Finish();
        }
        /// <summary>
        /// Opens the news hyperlink in wvDash over the tile row and shows the close and arrow
        /// buttons next to it.
        /// </summary>
        private void IbLink_Click(object sender, EventArgs e)
        {
            // Stops the news video before the web page covers the tiles.
            StopNews();
            horizontalScrollView.Visibility = ViewStates.Gone;
            wvDash.Visibility = ibCloseWeb.Visibility = btnNewsBack.Visibility = btnNewsForward.Visibility = ViewStates.Visible;
            // A plain WebViewClient makes links load inside wvDash instead of in an external
            // browser.
            wvDash.SetWebViewClient(new WebViewClient());
            // JavaScript is turned on, and HTTP content inside HTTPS pages is allowed for the
            // loaded page.
            wvDash.Settings.JavaScriptEnabled = true;
            wvDash.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
            analyticsService.LogClick("DDPNewsHyperLink");
            // ddpNews.News exists here: ShowDdpNews adds this click handler only after it has
            // checked that News is not null.
            wvDash.LoadUrl(ddpNews.News.Hyperlink);
        }
        /// <summary>
        /// Reverses IbLink_Click by hiding the web page and all of its controls and showing the
        /// tile row again.
        /// </summary>
        private void IbCloseWeb_Click(object sender, EventArgs e)
        {
            horizontalScrollView.Visibility = ViewStates.Visible;
            btnNewsBack.Visibility = btnNewsForward.Visibility = ibCloseWeb.Visibility = wvDash.Visibility = ViewStates.Gone;
            // On TV devices, focus moves back to the side menu toggle so D-pad navigation still
            // works.
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
            {
                IvToggleSideMenu.RequestFocus();
            }
        }
        /// <summary>
        /// Unlike the next-up tile, there is no offline exception and no lock check here; any
        /// connection lets the details open.
        /// </summary>
        private void IbShowLiveDetails_Click(object sender, EventArgs e)
        {
            if (DownloadSupport.IsNetworkAvailable(this) == false)
            {
                PopupHelper.ShowAlertDialog(this,
                  GetString(Resource.String.exception_network_title),
                  GetString(Resource.String.exception_network_message), "OK");
            }
            else
            {
                viewModel.ShowLiveWorkoutDetailCommand.Execute();
            }
        }

        #region Video Playback
        /// <summary>
        /// Starts the news video inline. It checks the network and the URL, points contentUri at
        /// MobileVideoUrl, builds the news controller and prepares a player if none exists. The try
        /// block turns any exception into the dashboard error screen.
        /// </summary>
        private void BtnPlayDdpNews_Click(object sender, EventArgs e)
        {
            try
            {
                if (DownloadSupport.IsNetworkAvailable(this) == false)
                {
                    PopupHelper.ShowAlertDialog(this,
                        GetString(Resource.String.exception_network_title),
                        GetString(Resource.String.exception_network_message),
                        "OK");

                    return;
                }

                // Only a tile with a mobile video URL can play; otherwise the user is asked to
                // refresh.
                if (ddpNews is null || string.IsNullOrWhiteSpace(ddpNews.News.MobileVideoUrl))
                {
                    PopupHelper.ShowAlertDialog(this,
                        GetString(Resource.String.other_error_occured),
                        GetString(Resource.String.try_refreshing_string),
                        "OK");
                }
                else
                {
                    // isOnNews marks news as the active tile for the Stop, completion and cast
                    // handlers. The cast helper set up next gets DashMobileVideoUrl as its cast
                    // URL, while local playback uses MobileVideoUrl.
                    isOnNews = true;

                    // This codeblock apply when user performs a normal playback.
                    SetExoVideoUri(ddpNews.News.Title, ddpNews.News.VideoUrl, ddpNews.News.ThumbnailUrl, playerViewDdpNews, flDdpNewsRoot, rlMediaControllerNews, mediaRouteButtonNews, ddpNews.News.DashMobileVideoUrl);

                    playerViewDdpNews.SetBackgroundColor(Color.Transparent);

                    // Initialize UI.
                    btnPlayDdpNews.Visibility = ViewStates.Invisible;
                    ivDdpNews.Visibility = ViewStates.Invisible;
                    ivDdpNewsThumbnail.Visibility = ViewStates.Invisible;
                    ivLoadingNews.Visibility = ViewStates.Invisible;
                    pbNews.Visibility = ViewStates.Visible;
                    playerViewDdpNews.Visibility = ViewStates.Visible;

                    // The -= before += keeps one close handler, however many times play is tapped.
                    ibCloseWeb.Click -= IbCloseWeb_Click;
                    ibCloseWeb.Click += IbCloseWeb_Click;

                    // contentUri must be set before PreparePlayer, which reads it through
                    // GetMediaSource.
                    contentUri = global::Android.Net.Uri.Parse(ddpNews.News.MobileVideoUrl);
                    // The controller receives the current simpleExoPlayer, which may still be null
                    // here. PreparePlayer then hands it the new player through SetSimpleExoPlayer.
                    newsMediaController = new ExoMediaController(this, rlVidFrameDdpNews, simpleExoPlayer, playerViewDdpNews, ddpNews.News.MobileVideoUrl, ddpNews.News.Title, ddpNews.News.VideoUrl, ddpNews.News.ThumbnailUrl);

                    // HLS is detected by "m3u8" anywhere in the URL, as in GetMediaSource.
                    if (!ddpNews.News.MobileVideoUrl.Contains("m3u8"))
                    {
                        contentType = VideoPlayer.MediaContentType.Other;
                    }
                    else
                    {
                        contentType = VideoPlayer.MediaContentType.Hls;
                    }

                    // A new player is built only when none exists. Otherwise the existing player
                    // keeps its source.
                    if (simpleExoPlayer is null)
                    {
                        PreparePlayer(true, playerViewDdpNews, newsMediaController);
                    }

                    // On normal-size screens, playback goes straight to full screen. The flag lets
                    // the tile resume when this activity comes back.
                    if (Session.ScreenLayout == ScreenLayout.SizeNormal)
                    {
                        newsVideoWasPlaying = true;
                        IbFullNews_Click(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception above shows the shared error screen, and the spinner and dialog
                // cleanup below still runs.
                ErrorHandling.ShowErrorMessage("Dashboard", this, true);
            }

            // The spinners are hidden right after starting; OnPlayerStateChanged shows them again
            // while buffering.
            PopupHelper.DismissLoadingDialog(this);

            // Records the first viewing start for LogAnalytics; later starts keep the earlier
            // time.
            if (VideoStartTime == DateTime.MinValue)
                VideoStartTime = DateTime.Now;

            if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
            if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
            if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
            if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;

            foreach (View c in listCustomChildView)
            {
                ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Starts the nutrition video with the same steps as the news handler, but without a try
        /// block. The controller and the cast helper get FormattedTitle and ImageUrl.
        /// </summary>
        private void BtnPlayNutrition_Click(object sender, EventArgs e)
        {
            if (DownloadSupport.IsNetworkAvailable(this) == false)
            {
                PopupHelper.ShowAlertDialog(this,
                    GetString(Resource.String.exception_network_title),
                    GetString(Resource.String.exception_network_message),
                    "OK");
            }
            else if (ddpNut is null || string.IsNullOrWhiteSpace(ddpNut.Nutrition.MobileVideoUrl))
            {
                PopupHelper.ShowAlertDialog(this,
                    GetString(Resource.String.other_error_occured),
                    GetString(Resource.String.try_refreshing_string),
                    "OK");
            }
            else
            {
                isOnNutrition = true;

                // This codeblock apply when user performs a normal playback.
                SetExoVideoUri(ddpNut.Nutrition.FormattedTitle, ddpNut.Nutrition.VideoUrl, ddpNut.Nutrition.ImageUrl, playerViewDdpNut, flDdpNutRoot, rlMediaControllerNut, mediaRouteButtonNut, ddpNut.Nutrition.DashMobileVideoUrl);

                playerViewDdpNut.SetBackgroundColor(Color.Transparent);

                // Initialize UI.
                ivNut.Visibility = ViewStates.Invisible;
                ivNutThumbnail.Visibility = ViewStates.Invisible;
                ivLoadingNut.Visibility = ViewStates.Invisible;
                btnPlayNutrition.Visibility = ViewStates.Invisible;
                playerViewDdpNut.Visibility = pbNut.Visibility = ViewStates.Visible;

                // The local stream comes from MobileVideoUrl, while the cast helper set up above
                // was given DashMobileVideoUrl.
                contentUri = global::Android.Net.Uri.Parse(ddpNut.Nutrition.MobileVideoUrl);
                nutritionMediaController = new ExoMediaController(this, rlVidFrameNut, simpleExoPlayer, playerViewDdpNut, ddpNut.Nutrition.MobileVideoUrl, ddpNut.Nutrition.FormattedTitle, ddpNut.Nutrition.VideoUrl, ddpNut.Nutrition.ImageUrl);

                if (!ddpNut.Nutrition.MobileVideoUrl.Contains("m3u8"))
                {
                    contentType = VideoPlayer.MediaContentType.Other;
                }
                else
                {
                    contentType = VideoPlayer.MediaContentType.Hls;
                }

                if (simpleExoPlayer is null)
                {
                    PreparePlayer(true, playerViewDdpNut, nutritionMediaController);
                }

                if (Session.ScreenLayout == ScreenLayout.SizeNormal)
                {
                    ddpNutVideoWasPlaying = true;
                    IbFullNut_Click(this, EventArgs.Empty);
                }
            }


            PopupHelper.DismissLoadingDialog(this);

            if (VideoStartTime == DateTime.MinValue)
                VideoStartTime = DateTime.Now;

            if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
            if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
            if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
            if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;

            foreach (View c in listCustomChildView)
            {
                ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Activity.RunOnUiThread runs at once when already on the UI thread, so these steps finish
        /// before the code below the lambda.
        /// </summary>
        private void BtnPlayPriveRen_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                if (DownloadSupport.IsNetworkAvailable(this) == false)
                {
                    PopupHelper.ShowAlertDialog(
                        this,
                        GetString(Resource.String.exception_network_title),
                        GetString(Resource.String.exception_network_message),
                        "OK");
                }
                else if (priveRen is null)
                {
                    PopupHelper.ShowAlertDialog(
                        this,
                        GetString(Resource.String.other_error_occured),
                        "An error occured. Please try again.",
                        "OK");
                }
                else
                {
                    // A prerequisite video takes priority over the regular TV video when both
                    // exist.
                    isOnPriveRen = true;
                    // This codeblock apply when user performs a normal playback. (Continue on button click again)

                    if (viewModel.AllDashboardData != null &&
                        (priveRen.PreRequisite != null && priveRen.PreRequisite.MobileCDNObjectName != null))
                    {
                        // The prerequisite's MobileCDNObjectName is the local stream, and its
                        // DashMobileCDNObjectName becomes the cast URL.
                        contentUri = global::Android.Net.Uri.Parse(priveRen.PreRequisite.MobileCDNObjectName);

                        tvMediaController = new ExoMediaController(this, rlVidFramePriveRen, simpleExoPlayer, playerViewPriveRen, priveRen.PreRequisite.MobileCDNObjectName, priveRen.PreRequisite.FormattedTitle, priveRen.PreRequisite.CDNObjectName, priveRen.PreRequisite.ThumbnailUrl);
                        // In this branch the controller is built before SetExoVideoUri; the TV
                        // branch below builds it afterwards.
                        SetExoVideoUri(priveRen.PreRequisite.FormattedTitle, priveRen.PreRequisite.CDNObjectName, priveRen.PreRequisite.ThumbnailUrl, playerViewPriveRen, flPriveRenRoot, rlMediaControllerTv, mediaRouteButtonTv, priveRen.PreRequisite.DashMobileCDNObjectName);

                        // Marks the prerequisite as watched as soon as playback starts, not when
                        // it finishes.
                        priveRen.PreRequisite.PrerequisiteVideoWatchedCommand.Execute();
                    }
                    else
                    {
                        if (priveRen.TV != null && !string.IsNullOrWhiteSpace(priveRen.TV.MobileCDNObjectName))
                        {
                            contentUri = global::Android.Net.Uri.Parse(priveRen.TV.MobileCDNObjectName);

                            SetExoVideoUri(priveRen.TV.FormattedName, priveRen.TV.CDNObjectName, priveRen.TV.ThumbnailUrl, playerViewPriveRen, flPriveRenRoot, rlMediaControllerTv, mediaRouteButtonTv, priveRen.TV.DashMobileCDNObjectName);

                            tvMediaController = new ExoMediaController(this, rlVidFramePriveRen, simpleExoPlayer, playerViewPriveRen, priveRen.TV.MobileCDNObjectName, priveRen.TV.FormattedName, priveRen.TV.CDNObjectName, priveRen.TV.ThumbnailUrl);
                        }
                    }

                    if (!contentUri.ToString().Contains("m3u8"))
                    {
                        contentType = VideoPlayer.MediaContentType.Other;
                    }
                    else
                    {
                        contentType = VideoPlayer.MediaContentType.Hls;
                    }
                }

                RunOnUiThread(() =>
                {
                    // pbTv is read again by id from the activity's view tree before it is hidden.
                    pbTv = FindViewById<ProgressBar>(Resource.Id.pbPriveRen);
                    pbTv.Visibility = ViewStates.Gone;
                    // Starts the TV video from the beginning rather than from the shared stored
                    // position.
                    PlayerPosition = 0;

                    if (simpleExoPlayer is null)
                    {
                        PreparePlayer(true, playerViewPriveRen, tvMediaController);
                    }
                });
            });

            // Without a network this block is skipped, so the thumbnail and play button stay as
            // they were.
            if (DownloadSupport.IsNetworkAvailable(this))
            {
                playerViewPriveRen.SetBackgroundColor(Color.Transparent);

                // Initialize UI.
                ivPriveRen.Visibility = ivLoadingTv.Visibility = btnPlayPriveRen.Visibility = ivPriveRenThumbnail.Visibility = ViewStates.Invisible;
                playerViewPriveRen.Visibility = pbTv.Visibility = ViewStates.Visible;

                if (Session.ScreenLayout == ScreenLayout.SizeNormal)
                {
                    priveRenVideoWasPlaying = true;
                    IbFullTv_Click(this, EventArgs.Empty);
                }
            }

            PopupHelper.DismissLoadingDialog(this);

            if (VideoStartTime == DateTime.MinValue)
                VideoStartTime = DateTime.Now;

            if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
            if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
            if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
            if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Plays, opens or routes the tapped custom tile according to its VideoTypeId. StopCustom
        /// runs first, so a custom video that is already playing is released and its tile restored
        /// before the new one starts.
        /// </summary>
        private void BtnPlayCustom_Click(object sender, EventArgs e)
        {
            StopCustom();

            // The tag is the index given in ShowCustom. listCustomChildView and customTiles are
            // filled in the same order, so one index addresses both.
            int orderNumber = (int)((View)sender).Tag;
            PlayerView playerViewCustom = listCustomChildView[orderNumber].FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
            RelativeLayout rlVidFrameCustom = listCustomChildView[orderNumber].FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
            ProgressBar pbCustom = listCustomChildView[orderNumber].FindViewById<ProgressBar>(Resource.Id.pbCustom);
            FrameLayout flCustomRoot = listCustomChildView[orderNumber].FindViewById<FrameLayout>(Resource.Id.flCustomRoot);

            MediaRouteButton mediaRouteButtonCustom = listCustomChildView[orderNumber].FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButtonCustom);
            RelativeLayout rlMediaControllerCustom = listCustomChildView[orderNumber].FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);

            ImageView ivLoadingCustom = listCustomChildView[orderNumber].FindViewById<ImageView>(Resource.Id.ivLoading);
            MvxCachedImageView ivDdpCustom = listCustomChildView[orderNumber].FindViewById<MvxCachedImageView>(Resource.Id.ivDdpCustom);
            View btnPlayCustom = listCustomChildView[orderNumber].FindViewById(Resource.Id.btnPlayCustom);

            // From here on customTileItem names the tapped tile, so StopCustom, Custom_Completion
            // and CheckIfVideosPlaying use its data.
            customTileItem = customTiles[orderNumber];

            RunOnUiThread(() =>
             {
                 if (DownloadSupport.IsNetworkAvailable(this) == false)
                 {
                     PopupHelper.ShowAlertDialog(this,
                         GetString(Resource.String.exception_network_title),
                         GetString(Resource.String.exception_network_message),
                         "OK");

                     return;
                 }

                 if (customTiles is null)
                 {
                     PopupHelper.ShowAlertDialog(this,
                         GetString(Resource.String.other_error_occured),
                         "An error occured. Please try again.",
                         "OK");

                     return;
                 }

                 // VideoTypeId decides the action. 2 plays inline, preferring a prerequisite
                 // video. 1 opens the custom workout detail. 7 plays inline when it has a mobile
                 // URL and otherwise opens the recipe summary. Other values do nothing.
                 if (customTiles[(int)((View)sender).Tag].Custom.VideoTypeId.Equals(2))
                 {
                     // Type 2 marks custom as the active tile, so the stop and completion handlers
                     // treat this playback as theirs.
                     isOnCustom = true;

                     // This codeblock apply when user performs a normal playback. (Continue on button click again)

                     if (viewModel.AllDashboardData != null &&
                        (customTileItem.PreRequisite != null && customTileItem.PreRequisite.MobileCDNObjectName != null))
                     {
                         contentUri = global::Android.Net.Uri.Parse(customTileItem.PreRequisite.MobileCDNObjectName);

                         customMediaController = new ExoMediaController(this, rlVidFrameCustom, simpleExoPlayer, playerViewCustom, customTileItem.PreRequisite.MobileCDNObjectName, customTileItem.PreRequisite.FormattedTitle, customTileItem.PreRequisite.CDNObjectName, customTileItem.PreRequisite.ThumbnailUrl);
                         SetExoVideoUri(customTileItem.PreRequisite.FormattedTitle, customTileItem.PreRequisite.CDNObjectName, customTileItem.PreRequisite.ThumbnailUrl, playerViewCustom, flCustomRoot, rlMediaControllerCustom, mediaRouteButtonCustom, customTileItem.PreRequisite.DashMobileCDNObjectName);

                         customTileItem.PreRequisite.PrerequisiteVideoWatchedCommand.Execute();
                     }
                     else
                     {
                         // The tapped tile's Custom model, read again through the sender's tag.
                         var customTVProper = customTiles[(int)((View)sender).Tag].Custom;
                         if (customTVProper != null && !string.IsNullOrWhiteSpace(customTVProper.MobileCDNObjectName))
                         {
                             contentUri = global::Android.Net.Uri.Parse(customTVProper.MobileCDNObjectName);

                             SetExoVideoUri(customTVProper.FormattedName, customTVProper.CDNObjectName, customTVProper.ThumbnailUrl, playerViewCustom, flCustomRoot, rlMediaControllerCustom, mediaRouteButtonCustom, customTVProper.DashMobileCDNObjectName);

                             customMediaController = new ExoMediaController(this, rlVidFrameCustom, simpleExoPlayer, playerViewCustom, customTVProper.MobileCDNObjectName, customTVProper.FormattedName, customTVProper.CDNObjectName, customTVProper.ThumbnailUrl);
                         }
                     }

                     // contentUri here holds the value set by whichever branch above ran.
                     if (!contentUri.ToString().Contains("m3u8"))
                     {
                         contentType = VideoPlayer.MediaContentType.Other;
                     }
                     else
                     {
                         contentType = VideoPlayer.MediaContentType.Hls;
                     }

                     RunOnUiThread(() =>
                     {
                         pbCustom.Visibility = ViewStates.Gone;
                         PlayerPosition = 0;

                         if (simpleExoPlayer is null)
                         {
                             PreparePlayer(true, playerViewCustom, customMediaController);
                         }
                     });
                 }
                 else if (customTiles[(int)((View)sender).Tag].Custom.VideoTypeId.Equals(1))
                 {
                     viewModel.CustomTileVideoId = customTiles[(int)((View)sender).Tag].Custom.Id;
                     viewModel.ShowCustomWorkoutDetailCommand.Execute();
                 }
                 else if (customTiles[(int)((View)sender).Tag].Custom.VideoTypeId.Equals(7))
                 {
                     var customTVProper = customTiles[(int)((View)sender).Tag].Custom;
                     if (customTVProper == null)
                         return;
                     if (!string.IsNullOrWhiteSpace(customTVProper.MobileCDNObjectName))
                     {
                         contentUri = global::Android.Net.Uri.Parse(customTVProper.MobileCDNObjectName);

                         SetExoVideoUri(customTVProper.FormattedName, customTVProper.CDNObjectName, customTVProper.ThumbnailUrl, playerViewCustom, flCustomRoot, rlMediaControllerCustom, mediaRouteButtonCustom, customTVProper.DashMobileCDNObjectName);

                         customMediaController = new ExoMediaController(this, rlVidFrameCustom, simpleExoPlayer, playerViewCustom, customTVProper.MobileCDNObjectName, customTVProper.FormattedName, customTVProper.CDNObjectName, customTVProper.ThumbnailUrl);
                         // Unlike type 2, type 7 always calls PreparePlayer, even when a player
                         // already exists.
                         PreparePlayer(true, playerViewCustom, customMediaController);

                         if (!contentUri.ToString().Contains("m3u8"))
                         {
                             contentType = VideoPlayer.MediaContentType.Other;
                         }
                         else
                         {
                             contentType = VideoPlayer.MediaContentType.Hls;
                         }
                     }
                     else
                     {
                         viewModel.NavigationService.Navigate<NutritionRecipeSummaryViewModel, int>(customTVProper.Id);
                     }
                 }
             });

            // Type 1 navigates away, so its inline UI is not set up. The customMediaController check stops the
            // UI from switching when no controller was built.
            if (DownloadSupport.IsNetworkAvailable(this) && customTiles[(int)((View)sender).Tag].Custom.VideoTypeId.Equals(1) is false)
            {
                if (customMediaController == null) return;
                playerViewCustom.SetBackgroundColor(Color.Transparent);

                // Initialize UI.
                ivDdpCustom.Visibility = ivLoadingCustom.Visibility = btnPlayCustom.Visibility = ViewStates.Invisible;
                playerViewCustom.Visibility = pbCustom.Visibility = ViewStates.Visible;

                if (Session.ScreenLayout == ScreenLayout.SizeNormal)
                {
                    customWasPlaying = true;
                    IbFullCustom_Click(this, EventArgs.Empty);
                }
            }


            PopupHelper.DismissLoadingDialog(this);

            if (VideoStartTime == DateTime.MinValue)
                VideoStartTime = DateTime.Now;

            if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
            if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
            if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
            if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Starts the get started video inline. It sets up casting from DashMobileCDNObjectName,
        /// shows the spinner, builds the controller and prepares a player if none exists, then
        /// marks the video as watched.
        /// </summary>
        private void IbPlayGetStart_Click(object sender, EventArgs e)
        {
            if (DownloadSupport.IsNetworkAvailable(this) is false)
            {
                PopupHelper.ShowAlertDialog(this,
                    GetString(Resource.String.exception_network_title),
                    GetString(Resource.String.exception_network_message),
                    "OK");
                return;
            }

            // Unlike the other tiles, this one has no check on the tile or its URL before use.
            isOnGetStarted = true;

            // This codeblock apply when user performs a normal playback.
            SetExoVideoUri(getStarted.GetStarted.FormattedTitle, getStarted.GetStarted.CDNObjectName, getStarted.GetStarted.ThumbnailUrl, playerViewGetStarted, flGetStartedRoot, rlMediaController, mediaRouteButtonGetStarted, getStarted.GetStarted.DashMobileCDNObjectName);

            // Initialize UI.
            ivGetStartedThumbnail.Visibility = ivLoading.Visibility = btnPlayGetStart.Visibility = ViewStates.Invisible;
            pbGetStarted.Visibility = ViewStates.Visible;
            playerViewGetStarted.SetBackgroundColor(Color.Transparent);

            // The local stream is MobileCDNObjectName, and contentUri must be set before
            // PreparePlayer reads it.
            contentUri = global::Android.Net.Uri.Parse(getStarted.GetStarted.MobileCDNObjectName);
            // The controller shows Title, while the cast helper set up above was given
            // FormattedTitle.
            getStartedMediaController = new ExoMediaController(this, rlVidFrame, simpleExoPlayer, playerViewGetStarted, getStarted.GetStarted.MobileCDNObjectName, getStarted.GetStarted.Title, getStarted.GetStarted.CDNObjectName, getStarted.GetStarted.ThumbnailUrl);

            if (!getStarted.GetStarted.MobileCDNObjectName.Contains("m3u8"))
            {
                contentType = VideoPlayer.MediaContentType.Other;
            }
            else
            {
                contentType = VideoPlayer.MediaContentType.Hls;
            }

            if (simpleExoPlayer is null)
            {
                PreparePlayer(true, playerViewGetStarted, getStartedMediaController);
            }

            if (Session.ScreenLayout == ScreenLayout.SizeNormal)
            {
                videoWasPlaying = true;
                IbFull_Click(this, EventArgs.Empty);
            }

            // Execute command after playing Get Started video.
            getStarted?.GetStarted.GetStartedVideoWatchedCommand.Execute();
        }
        #endregion
        /// <summary>
        /// Shows the upgrade prompt. Its positive button opens subscriptions at the tier screen.
        /// </summary>
        private void ShowForbiddenContentDialog(AlertMessage obj)
        {
            // The title is empty, and the message contains the user's role type in lower case. No
            // handler is passed for the maybe-later button.
            PopupHelper.ShowAlertDialog(
                this,
                "",
            string.Format(GetString(Resource.String.the_workout_you_are_trying_to_access_currently_cannot_be_accessed_with_your_current_program), SecurityContext.UserRoleType.ToLower()),
                GetString(Resource.String.strUpgradeNowButtonCaption),
                (_, _) => {
                    SessionContext.RedirectToSubscriptionTier = true;
                    viewModel.ShowSubscriptionCommand.Execute();
                },
                GetString(Resource.String.maybe_later_string));
        }
        /// <summary>
        /// The flag is cleared before the dialog shows, so the gift message appears only once per
        /// session.
        /// </summary>
        private void ShowGiftSubscriptionDialog(Action positiveButtonCallback)
        {
            // The loading dialog is closed first so that it does not cover the message.
            PopupHelper.DismissLoadingDialog(this);
			SessionContext.HasUserGiftSubscription = false;
			// When no callback is given, null is passed as the Yes handler instead of an empty
			// lambda.
			PopupHelper.ShowAlertDialog(this,
                GetString(Resource.String.congratulations),
                viewModel.AllDashboardData.GiftSubscriptionMessage,
            "Yes",
                positiveButtonCallback == null ? null : (_, _) => {
                    positiveButtonCallback?.Invoke();
                },
                "");

        }

		/// <summary>
		/// Unlike the gift dialog, this one leaves the loading dialog open and changes no session
		/// flag.
		/// </summary>
		private void ShowGrouponSubscriptionDialog(Action positiveButtonCallback)
		{
			PopupHelper.ShowAlertDialog(this,
				GetString(Resource.String.congratulations),
				viewModel.AllDashboardData.GrouponSubscriptionMessage,
				"OK",
				positiveButtonCallback == null ? null : (_, _) => {
				    positiveButtonCallback?.Invoke();}
				);
		}

		/// <summary>
		/// Draws the tiles. Offline, it uses the cached tile order and falls back to an offline
		/// tile. On a server error it may log out. A completed program moves on to the program
		/// change screen.
		/// </summary>
		async Task DisplayUI()
        {
            // Without a view model there is nothing to draw, so only the loading dialog is closed.
            if (viewModel == null)
            {
                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                // Loads the cached order only if no live tiles are present.
                if (viewModel.DashboardTiles == null) {
                    viewModel.LoadOrderCache();
                }

                if (viewModel.DashboardTiles == null)
                {
                    // With neither live nor cached tiles, one offline tile is added to the row.
                    ShowOfflineTile();
                }

                try
                {
                    // The offline path reads the view model's TilesOrdinal, which holds the cached
                    // order, while the online path reads AllDashboardData.TilesOrdinal.
                    if (viewModel.TilesOrdinal != null)
                    {
                        ShowTiles(viewModel.TilesOrdinal);
                    }
                }
                catch (ArgumentException e)
                {
                    // An ArgumentException while building tiles is written to the console, and the
                    // tiles after it in the order are not added.
                    Console.WriteLine(e.Message);
                }
                // The delayed scroll waits for the added tiles to lay out, so the row starts at
                // the first tile.
                horizontalScrollView.PostDelayed(delegate
                {
                    horizontalScrollView.ScrollTo(0, 0);
                }, 100);
                PopupHelper.DismissLoadingDialog(this);
                return;
            }
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    // An expectation-failed response logs out, clears the security context and
                    // finishes. The server-error check below still runs before the return.
                    await viewModel.Logout();
                    SecurityContext.Clear();
                    Finish();
                }
                // The error screen is not shown when the activity is already finishing.
                if (viewModel.ServerError && !IsFinishing)
                    ErrorHandling.ShowErrorMessage("Dashboard", this, true);

               

                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            // A completed program stores its completion data, marks the program finished, opens
            // the change program screen with true and then closes the dashboard.
            if(viewModel.AllDashboardData?.ProgramCompletion?.IsProgramCompleted is true) {
				SessionContext.ProgramComletionData = viewModel.AllDashboardData.ProgramCompletion;
				SecurityContext.IsProgramFinished = true;
				PopupHelper.DismissLoadingDialog(this);
				await viewModel.NavigationService.Navigate<ChangeProgramViewModel, bool>(true);
				Finish();
			} else {
				// A completion bonus appears as a points toast while the tiles below are built.
				if (viewModel.AllDashboardData?.ProgramCompletionBonus != null)
                {
                    PopupHelper.DismissLoadingDialog(this);

					PopupHelper.ShowPointsToast(
						this,
						viewModel.AllDashboardData.ProgramCompletionBonus.Score.ToString(),
						viewModel.AllDashboardData.ProgramCompletionBonus.Message);
				}

				// The Get Started tile is placed first, outside the ordinal list.
				getStarted = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.GetStarted);
                if (getStarted != null && getStarted.GetStarted != null)
                {
                    // On a first draw into an empty row, get started is added first, so
                    // ArrangeTileMargins gives it child position 1, leftMargin 0 and
                    // getStartedOrdinal 1.
                    ShowGetStartedVideo();
                }

                // Show the rest of the tiles arranged according to ordinal.
                try
                {
                    if (viewModel.AllDashboardData?.TilesOrdinal != null)
                    {
                        ShowTiles(viewModel.AllDashboardData.TilesOrdinal);
                    }
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }


            if (SessionContext.HasUserGiftSubscription)
            {
                ShowGiftSubscriptionDialog(null);
            }

			if (viewModel.AllDashboardData?.ScorecardInformation != null)
			{
				// The n0 format adds group separators, so a rank of 12345 shows as 12,345 in an
				// en-US culture.
				tvRank.Text = string.Format("{0:n0}", viewModel.AllDashboardData.ScorecardInformation.Rank);

				// The total number of subscribers is shown only when the rank is above 1000.
				if (viewModel.AllDashboardData.ScorecardInformation.Rank > 1000)
				{
					tvTotalUsers.Visibility = ViewStates.Visible;
					tvTotalUsers.Text = string.Format(" of {0:n0}", viewModel.AllDashboardData.ScorecardInformation.TotalNumberOfSubscribers);
				}
				else
				{
					tvTotalUsers.Visibility = ViewStates.Gone;
				}

				tvPoints.Text = string.Format("{0:n0}", viewModel.AllDashboardData.ScorecardInformation.TotalPoints);

				// The scorecard row becomes visible only when the data has scorecard information.
				llScoreCard.Visibility = ViewStates.Visible;
			}

			tvRankText.Text = "YOUR RANK: ".ToUpper();
			
			horizontalScrollView.PostDelayed(delegate
			{
				horizontalScrollView.ScrollTo(0, 0);
			}, 100);

			PopupHelper.DismissLoadingDialog(this);
		}
        /// <summary>
        /// Tiles sit side by side in a RelativeLayout using left margins, and each tile is 16:9 of
        /// the scroll view's height. This must run after AddView, because the margin and ordinal
        /// come from ChildCount. Example: scrollHeight 720 gives width 1280, and the third child
        /// gets leftMargin 2560 and ordinal 3.
        /// </summary>
        private void ArrangeTileMargins(View child, TileNumbers tile = TileNumbers.None)
        {
            // A child added to rlContentLayout carries layout parameters of the RelativeLayout
            // type, and this cast needs them.
            RelativeLayout.LayoutParams childParams = (RelativeLayout.LayoutParams)child.LayoutParameters;
            int leftMargin = 0;
            // scrollHeight is set by OnGlobalLayout. Before that first layout pass it is still 0,
            // which gives tiles a width of 0.
            tileWidth = childParams.Width = (scrollHeight * 16) / 9;

            // The first child keeps a margin of 0, and each later child is shifted by one tile
            // width for every child before it.
            if (rlContentLayout.ChildCount > 1)
            {
                leftMargin = childParams.Width * (rlContentLayout.ChildCount - 1);
            }

            // The stored ordinals are 1-based child positions. OnScrollChanged uses them to find
            // each video tile's pixel range.
            switch (tile)
            {
                case TileNumbers.News:
                    newsOrdinal = rlContentLayout.ChildCount;
                    break;
                case TileNumbers.Tv:
                    tvOrdinal = rlContentLayout.ChildCount;
                    break;
                case TileNumbers.GetStarted:
                    getStartedOrdinal = rlContentLayout.ChildCount;
                    break;
                case TileNumbers.Nutrition:
                    nutOrdinal = rlContentLayout.ChildCount;
                    break;
                // Each custom tile overwrites customOrdinal, so after building it holds the last
                // custom tile's position.
                case TileNumbers.Custom:
                    customOrdinal = rlContentLayout.ChildCount;
                    break;
            }

            // Setting LayoutParameters again makes the child request a new layout that uses the
            // new width and margin.
            childParams.LeftMargin = leftMargin;
            child.LayoutParameters = childParams;
        }
        /// <summary>
        /// Adds tiles in server order. Each number picks one tile type, and unknown numbers are
        /// skipped. Custom tiles are added once for the activity's lifetime, even if ShowTiles runs
        /// again.
        /// </summary>
        private void ShowTiles(List<int> tileOrdinal)
        {

            // Example: an order of 3, 4, 8 adds the TV tile, then the news tile, then every custom
            // tile, all after any get started tile that DisplayUI has already added.
            foreach (int ordinal in tileOrdinal)
            {
                switch (ordinal)
                {
             
                    // Ordinal 1 needs a next-up workout inside the program week. Without one the
                    // tile is skipped, but nextWorkout still holds the model.
                    case 1:
                        nextWorkout = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.NextUpWorkout);
                        if (nextWorkout?.ProgramWeek?.NextUpWorkout != null)
                        {
                            ShowNextUpWorkout();
                        }
                        break;
                    case 2:
                        // Ordinal 2 needs a live workout. ShowNextLiveWorkout starts the countdown
                        // when the event has not begun.
                        nextLiveWorkout = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.NextLiveWorkout);
                        if (nextLiveWorkout?.LiveWorkout != null)
                        {
                            ShowNextLiveWorkout();
                        }
                        break;
                    // The TV tile is built for any TV model, even one with neither TV nor
                    // prerequisite data; ShowPriveRen then leaves the title and thumbnail as the
                    // layout has them.
                    case 3:
                        priveRen = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.Tv);
                        if (priveRen != null)
                        {
                            ShowPriveRen();
                        }
                        break;
                    case 4:
                        // ShowDdpNews itself leaves the tile out when the model has no News.
                        ddpNews = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.News);
                        if (ddpNews != null)
                        {
                            ShowDdpNews();
                        }
                        break;
                    case 5:
                        ddpNut = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.Nutrition);
                        if (ddpNut != null)
                        {
                            ShowNutrition();
                        }
                        break;
                    case 6:
                        // ShowAlarmTile reads AlarmVideo from this model, so the model must carry
                        // one.
                        ddpAlarmTile = viewModel.DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.Alarm);
                        if (ddpAlarmTile != null)
                        {
                            ShowAlarmTile();
                        }
                        break;
                    case 8:
                        // Retrieve custom tiles.
                        customTiles = viewModel.DashboardTiles.Where(x => x.Tile == TileNumbers.Custom).ToList();

                        // An empty list adds no tiles but still sets isCustomDisplayed.
                        if (customTiles != null && isCustomDisplayed is false)
                        {
                            // Custom tiles are added in index order, which keeps the button tags
                            // matched to customTiles.
                            for (int i = 0; i < customTiles.Count; i++)
                            {
                                // Generate one custom tile at a time.
                                ShowCustom(i);
                            }

                            isCustomDisplayed = true;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Adds one placeholder tile for the offline case. Its header comes from resources, and its
        /// description keeps the layout's text.
        /// </summary>
        void ShowOfflineTile()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_OfflineTile, null);
            var tvTitle = child.FindViewById<TextView>(Resource.Id.tvHeader);
            var tvDesc = child.FindViewById<TextView>(Resource.Id.tvTitle);

            tvDesc.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));

            tvTitle.Text = this.GetString(Resource.String.no_internet_header);

            rlContentLayout.AddView(child);

            // TileNumbers.None stores no ordinal, so scrolling never stops anything for this tile.
            ArrangeTileMargins(child, TileNumbers.None);
        }

        /// <summary>
        /// Builds the alarm tile: a thumbnail from AlarmVideo or a built-in drawable, and text that
        /// depends on whether the alarm app is installed and has a next alarm set.
        /// </summary>
        void ShowAlarmTile()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_AlarmTile, null);

            ivAlarmThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivAlarmThumb);
            tvAlarmText = child.FindViewById<TextView>(Resource.Id.tvAlarmText);
            btnAlarm = child.FindViewById<Button>(Resource.Id.btnAlarm);
            tvNextAlarm = child.FindViewById<TextView>(Resource.Id.tvNextAlarm);

            var tvTitle = child.FindViewById<TextView>(Resource.Id.tvTitle);

            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));

            // AlarmVideo must be present; only its ThumbnailURL may be missing.
            if (ddpAlarmTile.AlarmVideo.ThumbnailURL != null)
            {
                ivAlarmThumbnail.ImagePath = ddpAlarmTile.AlarmVideo.ThumbnailURL;
            }
            else
            {
                ivAlarmThumbnail.SetImageResource(Resource.Drawable.new_alarm_def_bgrd_small);
            }

            if (!IsAppInstalled())
            {
                tvAlarmText.Text = "AVAILABLE ON GOOGLE PLAY:";
                btnAlarm.Text = "DOWNLOAD APP";
            }
            else
            {
                btnAlarm.Text = GetString(Resource.String.set_alarm_btn_label);
                string nextAlarm = GetNextAlarm();

                if (!string.IsNullOrWhiteSpace(nextAlarm))
                {
                    tvAlarmText.Text = GetString(Resource.String.your_next_alarm_is);
                    tvNextAlarm.Text = "@ " + nextAlarm + " on " + date.DayOfWeek.ToString().Substring(0, 3);
                }
                else
                {
                    tvAlarmText.Text = GetString(Resource.String.no_alarm_set);
                }
            }

            btnAlarm.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
            // The child handler is removed before it is added, but the button's is not, so each
            // call adds one more button handler.
            child.Click -= BtnAlarm_Click;
            child.Click += BtnAlarm_Click;
            btnAlarm.Click += BtnAlarm_Click;

            rlContentLayout.AddView(child);

            ArrangeTileMargins(child, TileNumbers.None);
        }
        /// <summary>
        /// The nutrition tile uses the custom tile ids, such as playerViewDdpCustom and
        /// rlVidFrameCustom, but keeps its views in its own fields.
        /// </summary>
        void ShowNutrition()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_Nutrition, null);

            // Expose controls.
            playerViewDdpNut = child.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
            TextView tvDuration = child.FindViewById<TextView>(Resource.Id.tvNutritionDuration);
            TextView tvTitle = child.FindViewById<TextView>(Resource.Id.tvNutritionTitle);
            rlVidFrameNut = child.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
            flDdpNutRoot = child.FindViewById<FrameLayout>(Resource.Id.flCustomRoot);
            mediaRouteButtonNut = child.FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButtonCustom);
            ibFullNut = child.FindViewById<ImageButton>(Resource.Id.ibFull);
            rlMediaControllerNut = child.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);
            pbNut = child.FindViewById<ProgressBar>(Resource.Id.pbNut);
            ivNut = child.FindViewById<ImageView>(Resource.Id.ivNut);
            ivLoadingNut = child.FindViewById<ImageView>(Resource.Id.ivLoading);
            ivNutThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivNutThumbnail);

            // UseController false hides the player view's built-in controls, and
            // ExoMediaController shows the tile's own controls instead.
            playerViewDdpNut.UseController = false;

            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));

            // Without Nutrition data nothing is added, and nutOrdinal stays 0.
            if (ddpNut.Nutrition != null)
            {
                tvTitle.Text = ddpNut.Nutrition.FormattedTitle;
                tvDuration.Text = ddpNut.Nutrition.FormattedDuration;
                ivNutThumbnail.ImagePath = ddpNut.Nutrition.ImageUrl;

                btnPlayNutrition = child.FindViewById(Resource.Id.btnPlayCustom);
                // The -= then += on this freshly inflated child adds one handler. Both the tile
                // body and its play button start playback.
                child.Click -= BtnPlayNutrition_Click;
                child.Click += BtnPlayNutrition_Click;
                btnPlayNutrition.Click += BtnPlayNutrition_Click;
                rlVidFrameNut.Touch += RlVidFrameNut_Touch;
                ibFullNut.Click += IbFullNut_Click;

                rlContentLayout.AddView(child);
                ArrangeTileMargins(child, TileNumbers.Nutrition);
            }
        }
        /// <summary>
        /// Builds the news tile. Image-only news gets no play handlers, a hidden link keeps its
        /// handler, and the tile joins the row only when News exists.
        /// </summary>
        void ShowDdpNews()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_Ddp_News, null);

            // Expose controls.
            playerViewDdpNews = child.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
            TextView tvDuration = child.FindViewById<TextView>(Resource.Id.tvDdpNewsDuration);
            TextView tvTitle = child.FindViewById<TextView>(Resource.Id.tvDdpNewsTitle);
            rlVidFrameDdpNews = child.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
            flDdpNewsRoot = child.FindViewById<FrameLayout>(Resource.Id.flCustomRoot);

            playerViewDdpNews.UseController = false;
            ibFullNews = child.FindViewById<ImageButton>(Resource.Id.ibFull);
            ibNewsLink = child.FindViewById<ImageButton>(Resource.Id.ibNewsLink);

            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
            rlMediaControllerNews = child.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);
            mediaRouteButtonNews = child.FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButtonCustom);

            ivDdpNews = child.FindViewById<ImageView>(Resource.Id.ivDdpNews);
            ivLoadingNews = child.FindViewById<ImageView>(Resource.Id.ivLoading);
            ivDdpNewsThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivDdpNewsThumbnail);
            btnPlayDdpNews = child.FindViewById(Resource.Id.btnPlayCustom);
            pbNews = child.FindViewById<ProgressBar>(Resource.Id.pbNews);
           
            DashboardNewsModel news = ddpNews.News;
            // With no news model, nothing is added to the layout and newsOrdinal stays unchanged.
            if (news == null) return;
            // Image-only news gets no play handlers.
            if (news.IsImage) {
                btnPlayDdpNews.Visibility = ViewStates.Invisible;
            }
            else {
                child.Click -= BtnPlayDdpNews_Click;
                child.Click += BtnPlayDdpNews_Click;
                btnPlayDdpNews.Click += BtnPlayDdpNews_Click;
                rlVidFrameDdpNews.Touch += RlVidFrameDdpNews_Touch;
            }

            // A hidden link button keeps its click handler but receives no taps while it is
            // invisible.
            if (news.IsLinkHidden) {
                ibNewsLink.Visibility = ViewStates.Invisible;
            }

            if (news != null)
            {
                tvTitle.Text = news.Title;
                tvDuration.Text = news.FormattedDuration;
                ivDdpNewsThumbnail.ImagePath = news.ThumbnailUrl;
                ibNewsLink.Click += IbLink_Click;

                rlContentLayout.AddView(child);
                ArrangeTileMargins(child, TileNumbers.News);
            }
        }
        /// <summary>
        /// Builds the TV tile. Its title and thumbnail prefer the prerequisite over the TV video,
        /// which is the same order BtnPlayPriveRen_Click uses to choose what to play.
        /// </summary>
        void ShowPriveRen()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_Ddp_Tv, null);

            // Expose controls.
            playerViewPriveRen = child.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
            TextView tvDuration = child.FindViewById<TextView>(Resource.Id.tvPriveRenDuration);
            TextView tvTitle = child.FindViewById<TextView>(Resource.Id.tvPriveRenTitle);
            rlVidFramePriveRen = child.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
            flPriveRenRoot = child.FindViewById<FrameLayout>(Resource.Id.flCustomRoot);
            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));

            mediaRouteButtonTv = child.FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButtonCustom);
            ibFullTv = child.FindViewById<ImageButton>(Resource.Id.ibFull);
            pbTv = child.FindViewById<ProgressBar>(Resource.Id.pbPriveRen);
            rlMediaControllerTv = child.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);
            ivPriveRen = child.FindViewById<ImageView>(Resource.Id.ivPriveRen);
            ivLoadingTv = child.FindViewById<ImageView>(Resource.Id.ivLoading);
            ivPriveRenThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivPriveRenThumbnail);

            if (priveRen != null)
            {
                if (priveRen.PreRequisite != null)
                {
                    tvTitle.Text = priveRen.PreRequisite.FormattedTitle;
                    tvDuration.Text = priveRen.PreRequisite.FormattedDuration;
                    ivPriveRenThumbnail.ImagePath = priveRen.PreRequisite.ThumbnailUrl;
                }
                else if (priveRen.TV != null)
                {
                    tvTitle.Text = priveRen.TV.FormattedName;
                    tvDuration.Text = priveRen.TV.FormattedDuration;
                    ivPriveRenThumbnail.ImagePath = priveRen.TV.ThumbnailUrl;
                }
            }

            playerViewPriveRen.UseController = false;
            btnPlayPriveRen = child.FindViewById(Resource.Id.btnPlayCustom);
            child.Click -= BtnPlayPriveRen_Click;
            child.Click += BtnPlayPriveRen_Click;
            btnPlayPriveRen.Click += BtnPlayPriveRen_Click;
            rlVidFramePriveRen.Touch += RlVidFramePriveRen_Touch;
            ibFullTv.Click += IbFullTv_Click;

            rlContentLayout.AddView(child);

            ArrangeTileMargins(child, TileNumbers.Tv);
        }
        /// <summary>
        /// Builds the custom tile at index orderNumber. The index is stored in the Tag of the tile
        /// and of its play button, and BtnPlayCustom_Click reads it back from there.
        /// </summary>
        void ShowCustom(int orderNumber)
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_Ddp_Custom, null);

            // Expose controls.
            var playerView = child.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
            var tvDuration = child.FindViewById<TextView>(Resource.Id.tvCustomDuration);
            var tvTitle = child.FindViewById<TextView>(Resource.Id.tvCustomTitle);
            var rlVideo = child.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
            var ibFull = child.FindViewById<ImageButton>(Resource.Id.ibFull);
            var ivDdp = child.FindViewById<MvxCachedImageView>(Resource.Id.ivDdpCustom);
            var btnPlay = child.FindViewById(Resource.Id.btnPlayCustom);

            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));

            if (customTiles != null)
            {
                // Leaves customTileItem pointing at the tile just built.
                customTileItem = customTiles[orderNumber];

                if (customTileItem.PreRequisite != null)
                {
                    tvTitle.Text = customTileItem.PreRequisite.FormattedTitle;
                    tvDuration.Text = customTileItem.PreRequisite.FormattedDuration;
                    ivDdp.ImagePath = customTileItem.PreRequisite.ThumbnailUrl;
                }
                else if (customTileItem.Custom != null)
                {
                    tvTitle.Text = customTileItem.Custom.FormattedName;
                    tvDuration.Text = customTileItem.Custom.FormattedDuration;
                    ivDdp.ImagePath = customTileItem.Custom.ThumbnailUrl;
                }
            }

            playerView.UseController = false;
            // The int is boxed into Tag and cast back with (int) in BtnPlayCustom_Click.
            btnPlay.Tag = orderNumber;
            child.Tag = orderNumber;
            child.Click -= BtnPlayCustom_Click;
            child.Click += BtnPlayCustom_Click;
            btnPlay.Click += BtnPlayCustom_Click;
            rlVideo.Touch += RlVidFrameCustom_Touch;
            ibFull.Click += IbFullCustom_Click;

            // The view is added to the list before the layout. The list index matches orderNumber
            // because ShowTiles builds custom tiles from 0 upward.
            listCustomChildView.Add(child);

            rlContentLayout.AddView(child);

            ArrangeTileMargins(child, TileNumbers.Custom);
        }
        /// <summary>
        /// Builds the live workout tile. It shows a countdown to the event start while the event
        /// has not begun, and otherwise shows the title in place of the countdown.
        /// </summary>
        void ShowNextLiveWorkout()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_NextLiveWorkout, null);

            var rlCountdown = child.FindViewById<RelativeLayout>(Resource.Id.rlCountdown);
            ivLiveThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivLiveThumbnail);

            // Expose controls.
            var tvTitle = child.FindViewById<TextView>(Resource.Id.tvLiveName);
            // These locals are the unit labels. The this. fields below are the number views that
            // OnTick writes.
            var tvDays = child.FindViewById<TextView>(Resource.Id.tvDayTitle);
            var tvHours = child.FindViewById<TextView>(Resource.Id.tvHourTitle);
            var tvMinutes = child.FindViewById<TextView>(Resource.Id.tvMinuteTitle);
            var tvSeconds = child.FindViewById<TextView>(Resource.Id.tvSecondTitle);

            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, global::Android.Resource.Color.HoloRedDark)));

            ivLiveThumbnail.ImagePath = nextLiveWorkout.LiveWorkout.ThumbnailUrl;

            this.tvDays = child.FindViewById<TextView>(Resource.Id.tvDays);
            this.tvHours = child.FindViewById<TextView>(Resource.Id.tvHours);
            this.tvMinutes = child.FindViewById<TextView>(Resource.Id.tvMinutes);
            this.tvSeconds = child.FindViewById<TextView>(Resource.Id.tvSeconds);

            this.tvDays.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));
            this.tvHours.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));
            this.tvMinutes.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));
            this.tvSeconds.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));

            tvDays.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));
            tvHours.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));
            tvMinutes.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));
            tvSeconds.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.app_text_color_gold)));

            // The countdown runs only before the event starts. After that, the title replaces the
            // countdown.
            if (!nextLiveWorkout.LiveWorkout.IsStarted)
            {
                // startTime is set only for an event that has not started yet.
                startTime = nextLiveWorkout.LiveWorkout.EventStartTime;

                if (countdownTimer == null)
                {
                    countdownTimer = new System.Threading.Timer(new TimerCallback(OnTick), null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                }
            }
            else
            {
                // Invisible keeps the countdown's space in the layout while the title is shown.
                rlCountdown.Visibility = ViewStates.Invisible;
                tvTitle.Visibility = ViewStates.Visible;
            }

            ibShowLiveDetails = child.FindViewById(Resource.Id.ibShowLiveDetails);
            child.Click -= IbShowLiveDetails_Click;
            child.Click += IbShowLiveDetails_Click;
            ibShowLiveDetails.Click += IbShowLiveDetails_Click;

            rlContentLayout?.AddView(child);

            // TileNumbers.None is passed because the live tile has no video to stop on scroll.
            ArrangeTileMargins(child, TileNumbers.None);
        }
        /// <summary>
        /// Builds the next-up workout tile with its greeting, thumbnail, lock state, difficulty
        /// badge, title and duration.
        /// </summary>
        void ShowNextUpWorkout()
        {
            var child = this.BindingInflate(Resource.Layout.DashboardItem_NextUpWorkout, null);

            TextView tvWorkoutStatusGreeting = child.FindViewById<TextView>(Resource.Id.tvWorkoutStatusGreeting);

            // The greeting reflects the connection at the time the tile is built and is not
            // updated later.
            if (DownloadSupport.IsNetworkAvailable(this) is false)
            {
                tvWorkoutStatusGreeting.Text = GetString(Resource.String.no_internet_connection);
            }
            else
            {
                tvWorkoutStatusGreeting.Text = "START\nNEXT\nWORKOUT";
            }

            ivNextUpThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivNextUpThumbnail);
            ivNextUpThumbnail.ImagePath = nextWorkout.ProgramWeek.NextUpWorkout.ThumbnailImageUrl;

            ImageView ivDifficultyButton = child.FindViewById<ImageView>(Resource.Id.ivDifficultyButton);
            ImageView ivLockImage = child.FindViewById<ImageView>(Resource.Id.ivLockImage);

            // The lock image stays visible for workouts the user cannot watch, and tapping such a
            // tile shows the upgrade prompt.
            if (nextWorkout.ProgramWeek.NextUpWorkout.CanWatch) ivLockImage.Visibility = ViewStates.Invisible;

            // A missing difficulty counts as 1. Values outside 1 to 5 keep the layout's default
            // image.
            switch (nextWorkout.ProgramWeek.NextUpWorkout.VideoDifficulty.GetValueOrDefault(1))
            {
                case 1:
                    ivDifficultyButton.SetImageResource(Resource.Drawable.btn_beginner);
                    break;
                case 2:
                    ivDifficultyButton.SetImageResource(Resource.Drawable.btn_intermediate);
                    break;
                case 3:
                    ivDifficultyButton.SetImageResource(Resource.Drawable.advanced_intermediate);
                    break;
                case 4:
                    ivDifficultyButton.SetImageResource(Resource.Drawable.btn_advanced);
                    break;
                case 5:
                    ivDifficultyButton.SetImageResource(Resource.Drawable.btn_ddp_live);
                    break;
            }

            var tvVideoTitle = child.FindViewById<TextView>(Resource.Id.tvNextUpName);
            var tvDuration = child.FindViewById<TextView>(Resource.Id.tvNextUpDuration);
            tvVideoTitle.Text = nextWorkout.ProgramWeek.NextUpWorkout.FormattedName;
            tvVideoTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
            tvDuration.Text = nextWorkout.ProgramWeek.NextUpWorkout.FormattedDuration;

            ibShowNextUpDetails = child.FindViewById(Resource.Id.ibShowNextUpDetails);
            child.Click -= IbShowNextUpDetails_Click;
            child.Click += IbShowNextUpDetails_Click;
            ibShowNextUpDetails.Click += IbShowNextUpDetails_Click;

            rlContentLayout.AddView(child);

            ArrangeTileMargins(child, TileNumbers.None);
        }

        /// <summary>
        /// Builds the get started tile, which DisplayUI adds before the ordinal tiles.
        /// </summary>
        void ShowGetStartedVideo()
        {
            // Child is the get started layout container itself.
            var child = this.BindingInflate(Resource.Layout.DashboardItem_Get_Started_Video, null);

            playerViewGetStarted = child.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
            rlVidFrame = child.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
            flGetStartedRoot = child.FindViewById<FrameLayout>(Resource.Id.flCustomRoot);

            playerViewGetStarted.UseController = false;

            TextView tvTitle = child.FindViewById<TextView>(Resource.Id.tvTitle);
            tvTitle.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
            ibFull = child.FindViewById<ImageButton>(Resource.Id.ibFull);
            rlMediaController = child.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);
            mediaRouteButtonGetStarted = child.FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButtonCustom);
            pbGetStarted = child.FindViewById<ProgressBar>(Resource.Id.pbGetStarted);
            ivLoading = child.FindViewById<ImageView>(Resource.Id.ivLoading);
            ivGetStartedThumbnail = child.FindViewById<MvxCachedImageView>(Resource.Id.ivGetStartedThumbnail);
            // getStarted.GetStarted is non-null here, because DisplayUI calls this method only
            // after checking it.
            ivGetStartedThumbnail.ImagePath = getStarted.GetStarted.ThumbnailUrl;

            btnPlayGetStart = child.FindViewById(Resource.Id.btnPlayCustom);
            child.Click -= IbPlayGetStart_Click;
            child.Click += IbPlayGetStart_Click;
            btnPlayGetStart.Click += IbPlayGetStart_Click;
            rlVidFrame.Touch += RlVidFrame_Touch;
            ibFull.Click += IbFull_Click;

            rlContentLayout.AddView(child);

            ArrangeTileMargins(child, TileNumbers.GetStarted);
        }
        /// <summary>
        /// Called from OnPlayerStateChanged for every ended playback. It acts only when the
        /// nutrition tile was active: it logs the watch time, releases the player and restores the
        /// thumbnail and play button.
        /// </summary>
        private void DdpNutVid_Completion()
        {
            if (simpleExoPlayer != null && ddpNut != null && ddpNut.Nutrition != null && isOnNutrition)
            {
                isOnNutrition = false;

                // Duration is in milliseconds, so the division gives whole seconds.
                // currentDuration holds the seconds counted by OnTickAnalytic.
                int totalDuration = (int)simpleExoPlayer.Duration / 1000;
                LogAnalytics(ddpNut.Nutrition.Title, "DDPNutritionVideo", currentDuration, totalDuration);

                // Duration is read before ReleasePlayer, which sets the player to null.
                ReleasePlayer();

                playerViewDdpNut.Visibility = ViewStates.Invisible;
                ivNut.Visibility = ViewStates.Visible;
                ivNutThumbnail.Visibility = ViewStates.Visible;
                btnPlayNutrition.Visibility = ViewStates.Visible;
            }
           
            // The cast session is released on every end of playback, even when this tile was not
            // the active one.
            castHelper?.Release();
            
        }
        private void Custom_Completion()
        {
            if (simpleExoPlayer != null && customTileItem != null && customTileItem.Custom != null && isOnCustom)
            {
                isOnCustom = false;

                // Example: a Duration of 95500 ms gives 95 seconds; the cast to int applies before
                // the division.
                int totalDuration = (int)simpleExoPlayer.Duration / 1000;
                LogAnalytics(customTileItem.Custom.Name, "DDPCustomTileVideo", currentDuration, totalDuration);

                ReleasePlayer();

                // Every custom tile is reset, since the flag does not say which one played.
                foreach (View c in listCustomChildView)
                {
                    PlayerView playerVidPlayerWidth = c.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
                    MvxCachedImageView ivDdpCustom = c.FindViewById<MvxCachedImageView>(Resource.Id.ivDdpCustom);
                    View btnPlayCustom = c.FindViewById(Resource.Id.btnPlayCustom);

                    playerVidPlayerWidth.Visibility = ViewStates.Invisible;
                    ivDdpCustom.Visibility = ViewStates.Visible;
                    btnPlayCustom.Visibility = ViewStates.Visible;
                }
            }
           
            castHelper?.Release();
        }

        /// <summary>
        /// Handles the end of playback for the news tile with the same checks and steps as the
        /// nutrition handler.
        /// </summary>
        private void DdpNewsVid_Completion()
        {
            if (simpleExoPlayer != null && ddpNews?.News != null && isOnNews)
            {
                isOnNews = false;

                int totalDuration = (int)simpleExoPlayer.Duration / 1000;
                LogAnalytics(ddpNews.News.Title, "DDPNewsVideo", currentDuration, totalDuration);

                ReleasePlayer();

                playerViewDdpNews.Visibility = ViewStates.Invisible;
                ivDdpNewsThumbnail.Visibility = ViewStates.Visible;
                btnPlayDdpNews.Visibility = ViewStates.Visible;
            }
           
            castHelper?.Release();
            
        }
        /// <summary>
        /// Handles the end of playback for the TV tile; the watch time is logged under the
        /// prerequisite's title or the TV video's name.
        /// </summary>
        private void PriveRenVid_Completion()
        {
            if (simpleExoPlayer != null && viewModel.AllDashboardData != null && isOnPriveRen)
            {
                isOnPriveRen = false;
                int totalDuration = (int)simpleExoPlayer.Duration / 1000;

                // The prerequisite test here reads the dashboard data, not priveRen.PreRequisite.
                if (viewModel.AllDashboardData.PreRequisite != null)
                    LogAnalytics(viewModel.AllDashboardData.PreRequisite.Title, "PreReqVideo", currentDuration, totalDuration);
                else
                {
                    if (priveRen.TV != null)
                        LogAnalytics(priveRen.TV.Name, "PRIVERENVideo", currentDuration, totalDuration);
                }

                ReleasePlayer();
                
                playerViewPriveRen.Visibility = ViewStates.Invisible;
                ivPriveRenThumbnail.Visibility = ViewStates.Visible;
                btnPlayPriveRen.Visibility = ViewStates.Visible;
            }

            castHelper?.Release();
            
        }
        /// <summary>
        /// Shows the get started controls on finger down, unless the video is on the cast device.
        /// </summary>
        private void RlVidFrame_Touch(object sender, View.TouchEventArgs e)
        {
            if (castHelper != null && castHelper.OnRemoteMedia) return;

            if (simpleExoPlayer != null && !IsFinishing && e.Event.Action == MotionEventActions.Down && getStartedMediaController != null)
                RunOnUiThread(() => {
                    getStartedMediaController?.ShowController();
                });
        }
        /// <summary>
        /// Asks the view model to open program selection. OnCreate passes this method as the
        /// callback of the subscription dialogs.
        /// </summary>
        void CheckDefaultProgram(object sender = null, bool e = false)
        {
            viewModel.DoShowProgramSelectionView();
        }
        /// <summary>
        /// Exits when there is neither a TV video nor a prerequisite whose play button is hidden.
        /// The handler in OnResume calls every Stop method, and this guard keeps it from touching
        /// tiles that never played.
        /// </summary>
        private void StopTv(int? playedDuration = null, int? totalDuration = null, bool doRefreshPage = true)
        {
            if (priveRen?.TV is null && (viewModel?.AllDashboardData?.PreRequisite is null || btnPlayPriveRen?.Visibility is not ViewStates.Invisible))
            {
                return;
            }

            // Analytics and the page refresh run only for the tile that was actually playing.
            // isOnPriveRen is cleared first, so a second stop does not log twice.
            if (isOnPriveRen)
            {
                isOnPriveRen = false;

                if (castHelper != null && castHelper.OnRemoteMedia)
                {
                    // While casting, the full-screen button that OnCastStarted hid is shown again,
                    // and then the cast session and the remote controls are released.
                    rlMediaControllerTv.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
					castHelper?.Release();
                    remoteMediaController?.DisposeController();
                }

                if (playedDuration is not null && totalDuration is not null)
                {
                    // Example: a totalDuration of 125000 ms gives 125 seconds for the log.
                    var totalDurationInSeconds = totalDuration.Value / 1000;

					if (viewModel?.AllDashboardData?.PreRequisite != null) {
						LogAnalytics(viewModel.AllDashboardData.PreRequisite.Title, "PreReqVideo", playedDuration.Value, totalDurationInSeconds);
					} else {
						LogAnalytics(priveRen?.TV.Name, "PRIVERENVideo", playedDuration.Value, totalDurationInSeconds);
					}
                }

                // Reloads the dashboard through the side menu after a TV stop. OnScrollChanged
                // passes false for a plain TV video so scrolling does not trigger a reload.
                if (doRefreshPage) PerformSideMenuClickAsync(SideMenuItem.Dashboard);
            }

            // The player is released and the thumbnail restored even when this tile was not the
            // active one.
            ReleasePlayer();

            // All four overlay views are shown again, which returns the tile to how it looked
            // before play.
            ivPriveRen.Visibility = ivPriveRenThumbnail.Visibility = btnPlayPriveRen.Visibility = ivLoadingTv.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The same stop logic runs once per custom tile view. The early return ends the loop for
        /// all remaining tiles, not just the current one.
        /// </summary>
        private void StopCustom(int? playedDuration = null, int? totalDuration = null, bool doRefreshPage = true)
        {
            foreach (View c in listCustomChildView)
            {
                RelativeLayout rlMediaControllerCustom = c.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);

                View btnPlayCustom = c.FindViewById(Resource.Id.btnPlayCustom);
                ImageView ivLoading = c.FindViewById<ImageView>(Resource.Id.ivLoading);
                MvxCachedImageView ivDdpCustom = c.FindViewById<MvxCachedImageView>(Resource.Id.ivDdpCustom);

                // The guard uses the shared customTileItem, so only btnPlayCustom's visibility
                // differs from one view to the next.
                if (customTileItem?.Custom is null && (viewModel?.AllDashboardData?.PreRequisite is null || btnPlayCustom?.Visibility is not ViewStates.Invisible))
                {
                    return;
                }

                if (isOnCustom)
                {
                    isOnCustom = false;

                    if (castHelper is object && castHelper.OnRemoteMedia)
                    {
                        rlMediaControllerCustom.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
						castHelper?.Release();
                        remoteMediaController?.DisposeController();
                    }

                    if (playedDuration is object && totalDuration is object)
                    {
                        var totalDurationInSeconds = totalDuration.Value / 1000;

						if (viewModel?.AllDashboardData?.PreRequisite != null) {
							LogAnalytics(viewModel.AllDashboardData.PreRequisite.Title, "PreReqVideo", playedDuration.Value, totalDurationInSeconds);
						} else {
							LogAnalytics(customTileItem?.Custom.Name, "DDPCustomTileVideo", playedDuration.Value, totalDurationInSeconds);
						}
                    }

                    if (doRefreshPage) PerformSideMenuClickAsync(SideMenuItem.Dashboard);
                }

                // Runs once per custom view. After the first call the player is null, and the
                // later calls do nothing.
                ReleasePlayer();

                ivDdpCustom.Visibility = ivLoading.Visibility = btnPlayCustom.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Stops the nutrition tile when its play button is hidden, which is the sign that its
        /// video was started. Analytics is logged whenever both durations are passed, whether or
        /// not isOnNutrition was set.
        /// </summary>
        private void StopNutrition(int? playedDuration = null, int? totalDuration = null)
        {
            // ShowNutrition assigns btnPlayNutrition in the same branch that checks Nutrition, so
            // the button exists whenever Nutrition does.
            if (ddpNut?.Nutrition is null || btnPlayNutrition.Visibility is not ViewStates.Invisible)
            {
                return;
            }

            if (isOnNutrition)
            {
                isOnNutrition = false;

                if (castHelper is object && castHelper.OnRemoteMedia)
                {
                    rlMediaControllerNut.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
					castHelper?.Release();
                    remoteMediaController?.DisposeController();
                }
            }

            if (playedDuration is object && totalDuration is object)
            {
                var totalDurationInSeconds = totalDuration.Value / 1000;
                LogAnalytics(ddpNut.Nutrition.Title, "DDPNutritionVideo", playedDuration.Value, totalDurationInSeconds);
            }

            ReleasePlayer();

            ivNut.Visibility = ivNutThumbnail.Visibility = btnPlayNutrition.Visibility = ivLoadingNut.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Stops the get started tile when its play button is hidden, with the same logging rule as
        /// StopNutrition.
        /// </summary>
        private void StopGetStarted(int? playedDuration = null, int? totalDuration = null)
        {
            if (getStarted?.GetStarted is null || btnPlayGetStart.Visibility is not ViewStates.Invisible)
            {
                return;
            }

            if (isOnGetStarted)
            {
                isOnGetStarted = false;

                if (castHelper is object && castHelper.OnRemoteMedia)
                {
                    rlMediaController.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
					castHelper?.Release();
                    remoteMediaController?.DisposeController();
                }
            }

            if (playedDuration is object && totalDuration is object)
            {
                var totalDurationInSeconds = totalDuration.Value / 1000;

                LogAnalytics(getStarted.GetStarted.Title, "GetStartedVideo", playedDuration.Value, totalDurationInSeconds);
            }

            ReleasePlayer();

            ivGetStartedThumbnail.Visibility = btnPlayGetStart.Visibility = ivLoading.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Stops the news tile when its play button is hidden. IbLink_Click calls it without
        /// durations, which skips the logging.
        /// </summary>
        private void StopNews(int? playedDuration = null, int? totalDuration = null)
        {
            if (ddpNews?.News is null || btnPlayDdpNews.Visibility is not ViewStates.Invisible)
            {
                return;
            }

            if (isOnNews)
            {
                isOnNews = false;

                if (castHelper is object && castHelper.OnRemoteMedia)
                {
					castHelper?.Release();
                    remoteMediaController?.DisposeController();
                }
            }

            if (playedDuration is object && totalDuration is object)
            {
                var totalDurationInSeconds = totalDuration.Value / 1000;
                LogAnalytics(ddpNews.News.Title, "DDPNewsVideo", playedDuration.Value, totalDurationInSeconds);
            }

            ReleasePlayer();

            btnPlayDdpNews.Visibility = ivDdpNews.Visibility = ivDdpNewsThumbnail.Visibility = ivLoadingNews.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Only role type 2 closes the dashboard.
        /// </summary>
        void CloseThis(CloseSessionMessage obj)
        {
            if (obj.UserRoleType == 2) Finish();
        }
        /// <summary>
        /// Checks whether the alarm app is installed by looking up its package. Any found package
        /// counts as installed.
        /// </summary>
        bool IsAppInstalled()
        {
            try
            {
                // GetPackageInfo throws NameNotFoundException for a package that is not installed,
                // and the catch turns that into false.
                var pm = PackageManager.GetPackageInfo("com.fenvetro.alarm.android", PackageInfoFlags.Activities);
                return pm.Activities.ToList() != null;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Resumes whichever tile was flagged as playing. With a cast button present, it first sets
        /// up casting again. Each flag is cleared after use.
        /// </summary>
        void CheckIfVideosPlaying()
        {
            try
            {
                if (videoWasPlaying && playerViewGetStarted != null)
                {
                    // The spinner shows while the player is rebuilt, and the end of this method
                    // hides it again.
                    pbGetStarted.Visibility = ViewStates.Visible;

                    // The statement below is for chromecast.
                    if (mediaRouteButtonGetStarted != null)
                    {
                        mediaRouteButtonGetStarted.Visibility = ViewStates.Visible;
                        // No cast URL is passed here, so this call only updates the cast target
                        // views and builds no cast helper.
                        SetExoVideoUri(getStarted.GetStarted.FormattedTitle, getStarted.GetStarted.CDNObjectName, getStarted.GetStarted.ThumbnailUrl, playerViewGetStarted, flGetStartedRoot, rlMediaController, mediaRouteButtonGetStarted);
                    }

                    getStartedMediaController = new ExoMediaController(this, rlVidFrame, simpleExoPlayer, playerViewGetStarted, getStarted.GetStarted.MobileCDNObjectName, getStarted.GetStarted.Title, getStarted.GetStarted.CDNObjectName, getStarted.GetStarted.ThumbnailUrl);
                    // A new player seeks to PlayerPosition, which ReleasePlayer stored on pause,
                    // so playback continues where it stopped.
                    PreparePlayer(true, playerViewGetStarted, getStartedMediaController);

                    videoWasPlaying = false;
                }

                if (priveRenVideoWasPlaying && playerViewPriveRen != null)
                {
                    pbTv.Visibility = ViewStates.Visible;

                    // The branch is chosen from the dashboard data's prerequisite, and then the
                    // tile's own PreRequisite supplies the URLs.
                    if (viewModel.AllDashboardData?.PreRequisite != null)
                    {
                        // The statement below is for chromecast.
                        if (mediaRouteButtonTv != null)
                        {
                            mediaRouteButtonTv.Visibility = ViewStates.Visible;
                            SetExoVideoUri(priveRen.PreRequisite.FormattedTitle, priveRen.PreRequisite.CDNObjectName, priveRen.PreRequisite.ThumbnailUrl, playerViewPriveRen, flPriveRenRoot, rlMediaControllerTv, mediaRouteButtonTv, priveRen.PreRequisite.DashMobileCDNObjectName);
                        }

                        tvMediaController = new ExoMediaController(this, rlVidFramePriveRen, simpleExoPlayer, playerViewPriveRen, priveRen.PreRequisite.MobileCDNObjectName, priveRen.PreRequisite.FormattedTitle, priveRen.PreRequisite.CDNObjectName, priveRen.PreRequisite.ThumbnailUrl);
                    }
                    else
                    {
                        // The statement below is for chromecast.
                        if (mediaRouteButtonTv != null)
                        {
                            mediaRouteButtonTv.Visibility = ViewStates.Visible;
                            SetExoVideoUri(priveRen.TV.FormattedName, priveRen.TV.CDNObjectName, priveRen.TV.ThumbnailUrl, playerViewPriveRen, flPriveRenRoot, rlMediaControllerTv, mediaRouteButtonTv, priveRen.TV.DashMobileCDNObjectName);
                        }

                        tvMediaController = new ExoMediaController(this, rlVidFramePriveRen, simpleExoPlayer, playerViewPriveRen, priveRen.TV.MobileCDNObjectName, priveRen.TV.FormattedName, priveRen.TV.CDNObjectName, priveRen.TV.ThumbnailUrl);
                    }

                    PreparePlayer(true, playerViewPriveRen, tvMediaController);

                    priveRenVideoWasPlaying = false;
                }

                if (newsVideoWasPlaying && playerViewDdpNews != null)
                {
                    pbNews.Visibility = ViewStates.Visible;

                    // The statement below is for chromecast.
                    if (mediaRouteButtonNews != null)
                    {
                        mediaRouteButtonNews.Visibility = ViewStates.Visible;
                        SetExoVideoUri(ddpNews.News.Title, ddpNews.News.VideoUrl, ddpNews.News.ThumbnailUrl, playerViewDdpNews, flDdpNewsRoot, rlMediaControllerNews, mediaRouteButtonNews, ddpNews.News.DashMobileVideoUrl);
                    }

                    newsMediaController = new ExoMediaController(this, rlVidFrameDdpNews, simpleExoPlayer, playerViewDdpNews, ddpNews.News.MobileVideoUrl, ddpNews.News.Title, ddpNews.News.VideoUrl, ddpNews.News.ThumbnailUrl);
                    PreparePlayer(true, playerViewDdpNews, newsMediaController);

                    newsVideoWasPlaying = false;
                }

                // Check if/which custom tile player was playing.

                foreach (View c in listCustomChildView)
                {
                    PlayerView playerViewCustom = c.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
                    RelativeLayout rlVidFrameCustom = c.FindViewById<RelativeLayout>(Resource.Id.rlVidFrameCustom);
                    ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                    FrameLayout flCustomRoot = c.FindViewById<FrameLayout>(Resource.Id.flCustomRoot);
                    MediaRouteButton mediaRouteButtonCustom = c.FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButtonCustom);
                    RelativeLayout rlMediaControllerCustom = c.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);

                    // customWasPlaying is cleared after the first custom view that has a player
                    // view, so only one custom tile restarts.
                    if (customWasPlaying && playerViewCustom != null)
                    {
                        pbCustom.Visibility = ViewStates.Visible;

                        // The statement below is for chromecast.
                        if (mediaRouteButtonCustom != null)
                        {
                            mediaRouteButtonCustom.Visibility = ViewStates.Visible;
                            // As with get started, no cast URL is passed, so no cast helper is
                            // built for the resumed custom video.
                            SetExoVideoUri(customTileItem.Custom.Name, customTileItem.Custom.CDNObjectName, customTileItem.Custom.ThumbnailUrl, playerViewCustom, flCustomRoot, rlMediaControllerCustom, mediaRouteButtonCustom);
                        }

                        customMediaController = new ExoMediaController(this, rlVidFrameCustom, simpleExoPlayer, playerViewCustom, customTileItem.Custom.MobileCDNObjectName, customTileItem.Custom.Name, customTileItem.Custom.CDNObjectName, customTileItem.Custom.ThumbnailUrl);
                        PreparePlayer(true, playerViewCustom, customMediaController);

                        customWasPlaying = false;
                    }
                }

                // Check if nutrition video was playing.

                if (ddpNutVideoWasPlaying && playerViewDdpNut != null)
                {
                    pbNut.Visibility = ViewStates.Visible;

                    // The statement below is for chromecast.
                    if (mediaRouteButtonNut != null)
                    {
                        mediaRouteButtonNut.Visibility = ViewStates.Visible;
                        SetExoVideoUri(ddpNut.Nutrition.FormattedTitle, ddpNut.Nutrition.VideoUrl, ddpNut.Nutrition.ImageUrl, playerViewDdpNut, flDdpNutRoot, rlMediaControllerNut, mediaRouteButtonNut, ddpNut.Nutrition.DashMobileVideoUrl);
                    }

                    nutritionMediaController = new ExoMediaController(this, rlVidFrameNut, simpleExoPlayer, playerViewDdpNut, ddpNut.Nutrition.MobileVideoUrl, ddpNut.Nutrition.FormattedTitle, ddpNut.Nutrition.VideoUrl, ddpNut.Nutrition.ImageUrl);
                    PreparePlayer(true, playerViewDdpNut, nutritionMediaController);

                    ddpNutVideoWasPlaying = false;
                }

                if (VideoStartTime == DateTime.MinValue)
                    VideoStartTime = DateTime.Now;

                if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
                if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
                if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
                if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                // An exception stops the remaining restores and is reported through Logger.
                Logger.Report(ex);
            }
        }
        /// <summary>
        /// Reads the next alarm directly from the alarm app's SQLite file, opened read-only. It
        /// returns the short time of the earliest enabled, saved alarm in the future, or an empty
        /// string. If any of the five columns is missing, the default DateTime's short time is
        /// returned.
        /// </summary>
        private string GetNextAlarm()
        {
            DateTime nextAlarmTime = new DateTime();

            try
            {
                // Try getting next alarm from fenvetroAlarm.sql

                string package = "com.fenvetro.alarm.android";
                // CreatePackageContext fails if the package is missing. The catch below then
                // returns an empty string.
                string filepath = CreatePackageContext(package, PackageContextFlags.IncludeCode).FilesDir?.ToString();
                string databaseFile = filepath + "/fenvetroAlarm.sql";

                Java.IO.File dbFile = new Java.IO.File(databaseFile);

                // The path must be an existing file and not a directory; otherwise the result is
                // an empty string.
                if (dbFile.Exists() && !dbFile.IsDirectory)
                {
                    SQLiteDatabase database = SQLiteDatabase.OpenDatabase(databaseFile, null, DatabaseOpenFlags.OpenReadonly);
                    // Every row and column of the Alarm table is read. The needed columns are then
                    // found by name, so their order in the table does not matter.
                    global::Android.Database.ICursor cursorData = database.Query("Alarm", null, null, null, null, null, null);

                    string[] columnNames = cursorData.GetColumnNames();
                    Dictionary<string, int> columns = new Dictionary<string, int>();

                    for (int i = 0; i < columnNames.Length; i++)
                    {
                        var columnName = columnNames[i];

                        if (columnName == "Id" || columnName == "Enabled" ||
                            columnName == "Time" || columnName == "Frequency" ||
                            columnName == "IsSaved")
                        {
                            // Dictionary.Add throws on a repeated name, and the catch then returns
                            // an empty string.
                            columns.Add(columnName, i);
                        }
                    }

                    // All five columns must be present. With fewer, no rows are read and
                    // nextAlarmTime keeps its default.
                    if (columns.Count == 5)
                    {
                        ObservableCollection<Alarm> alarms = new ObservableCollection<Alarm>();

                        if (cursorData.MoveToFirst())
                        {
                            do
                            {
                                // Enabled and IsSaved are read as numbers, where any value above 0
                                // is true. Time is read as DateTime ticks, counted in
                                // 100-nanosecond steps from 0001-01-01.
                                alarms.Add(new Alarm
                                {
                                    Id = cursorData.GetInt(columns["Id"]),
                                    Enabled = cursorData.GetShort(columns["Enabled"]) > 0,
                                    Time = new DateTime(cursorData.GetLong(columns["Time"])),
                                    Frequency = cursorData.GetString(columns["Frequency"]),
                                    IsSaved = cursorData.GetShort(columns["IsSaved"]) > 0
                                });
                            }
                            while (cursorData.MoveToNext());
                        }

                        // Filter enabled saved alarms only.

                        Alarm filteredAlarm = alarms.Where(a => a.Enabled == true && a.IsSaved == true)
                            .Where(a => a.Time > DateTime.Now)
                            .OrderBy(a => a.Time).FirstOrDefault();

                        // Example: enabled, saved alarms at 06:00 and 07:30 tomorrow, plus one
                        // that has already passed, give the 06:00 alarm. With no future alarm
                        // left, an empty string is returned.
                        if (filteredAlarm != null)
                            nextAlarmTime = filteredAlarm.Time;
                        else
                            return "";
                        
                    }
                    // When columns are missing, date is DateTime.MinValue, whose weekday is
                    // Monday, and the returned text is that value's short time.
                    date = nextAlarmTime;
                    return nextAlarmTime.ToShortTimeString();

                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Launches the given activity directly. NewTask together with ClearTask clears any
        /// existing task of that activity before it starts.
        /// </summary>
        void LaunchDDPAlarm(string packageName, string Name)
        {
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryLauncher);
            intent.SetComponent(new ComponentName(packageName, Name));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.PutExtra("com.fenvetro.android", 1);
            this.StartActivity(intent);

        }
        /// <summary>
        /// playedDuration and totalDuration are both in seconds. The viewing time counts from the
        /// static VideoStartTime. Errors are swallowed so a failed log never interrupts playback.
        /// </summary>
        private void LogAnalytics(string itemName, string itemType, int playedDuration, int totalDuration)
        {
            try
            {
                // Example: a VideoStartTime of 10:00:00 and a log at 10:05:30 give a view duration
                // of 00:05:30. The hh part holds only the hours below a day, so whole days are not
                // shown.
                var viewDuration = DateTime.Now - VideoStartTime;
                var playedDurationInSeconds = playedDuration;
                // Example: 95 played seconds format as 00:01:35.
                var playedDurationFormat = TimeSpan.FromSeconds(playedDurationInSeconds);
                var totalDuration2 = totalDuration;
                // The completion rate comes from CalculationHelper, which is given the played and
                // total seconds.
                var completionRate = CalculationHelper.CalculateCompletedPercentage(playedDurationInSeconds, totalDuration2);

                analyticsService.LogContent(itemName, itemType, "Dashboard", playedDurationFormat.ToString(@"hh\:mm\:ss"), completionRate, viewDuration.ToString(@"hh\:mm\:ss"));
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Tags crash reports with the signed-in user's id.
        /// </summary>
        void RegisterUserIdToCrashlytics()
        {
            FirebaseCrashlytics.Instance.SetUserId(SecurityContext.UserId.ToString());
        }

        /// <summary>
        /// A null list means no referral is needed. Otherwise the user must pick a source before
        /// Continue is enabled.
        /// </summary>
        private async Task ShowReferralDialog() {
            // A new referral view model is used for each check, retries included.
            var referralViewModel = new ReferralViewModel();
            List<ReferralModel> referralList = await referralViewModel.CheckUserReferral();
            if (referralList is null) {
                return;
            }

            var referralSourceNames = referralList?.Select(x => x.Name)?.ToArray();
            var dialogReferralList = PopupHelper.ShowCustomDialog(this, Resource.Layout.Dialog_ReferralList, true);
            // Index of the chosen source, shared by the picker's OK button and by Continue. It
            // starts at the first source.
            var prevSelection = 0;

            // Back presses and outside taps cannot close the referral dialog; Continue is its way
            // out.
            dialogReferralList.SetCancelable(false);
            var rlReferralSources = dialogReferralList.FindViewById(Resource.Id.rlReferralSources);
            var tvReferralSources = dialogReferralList.FindViewById<TextView>(Resource.Id.tvReferralSources);
            var btnContinue = dialogReferralList.FindViewById<Button>(Resource.Id.btnContinue);
            btnContinue.Enabled = false;

            rlReferralSources.Click += (sender, eventArgs) => {
                // An empty source list gives a toast instead of opening the picker.
                if (referralSourceNames is null || referralSourceNames.Length is 0) {
                    PopupHelper.ShowToast(this,
                        GetString(Resource.String.no_referral_source_options_are_available),
                        ToastLength.Long);
                    return;
                }

                NumberPicker picker = null;
                AlertDialog alertDialog = null;
                var inflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                AlertDialog.Builder builder = new AlertDialog.Builder(this, Resource.Style.DDPAppTheme_GreyOverlay_AlertDialogStyle);
                builder.SetTitle(GetString(Resource.String.string_referral_sources_title));
                builder.SetView(inflater.Inflate(Resource.Layout.Dialog_ReferralSourcePicker, null));
                builder.SetCancelable(false);
                builder.SetPositiveButton("OK", (_, _) => {
                    // picker is set after Show, so it exists by the time OK can be tapped.
                    prevSelection = picker.Value;
                    tvReferralSources.Text = referralSourceNames[prevSelection];
                    btnContinue.Enabled = true;
                });
                // Cancel closes the picker and keeps the earlier choice and Continue's state.
                builder.SetNegativeButton("CANCEL", (_, _) => {
                    alertDialog?.Dismiss();
                    alertDialog?.Dispose();
                });

                alertDialog = builder.Create();
                alertDialog.Show();
                // The platform's title view is found by its android id so that the title can be
                // centered.
                alertDialog.FindViewById<TextView>(this.Resources.GetIdentifier("alertTitle", "id", "android"))
                    .Gravity = GravityFlags.Center;

                picker = (NumberPicker)alertDialog.FindViewById(Resource.Id.ReferralListNumberPicker);
                picker.MinValue = 0;
                // Picker indexes match referralList, so prevSelection selects the item sent to the
                // server.
                picker.MaxValue = referralSourceNames.Length - 1;
                picker.Value = prevSelection;
                picker.SetDisplayedValues(referralSourceNames);
                // BlockDescendants keeps the picker's text field from taking focus, so no keyboard
                // opens over the list.
                picker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            };

            btnContinue.Click += async (sender, eventArgs) => {
                dialogReferralList?.Dismiss();
                dialogReferralList?.Dispose();

                PopupHelper.ShowLoadingDialog(this, "Loading");
                // prevSelection indexes referralList, which is the list the picker's names came
                // from.
                var selectedReferral = referralList[prevSelection];

                // The request runs on a thread-pool thread while the loading dialog is shown, and
                // the handler continues after it completes.
                await Task.Run(() => referralViewModel.SendSelectedReferral(selectedReferral.Id));
                PopupHelper.DismissLoadingDialog(this);

                // On failure, Retry runs the whole referral check again, while Cancel leaves the
                // referral unsent.
                if (referralViewModel.HasException) {
                    PopupHelper.ShowAlertDialog(this,
                        "",
                        GetString(Resource.String.there_was_an_error_processing_that_request),
                        "Retry",
                        async (_, _) => {
                            PopupHelper.DismissAlertDialog(this);
                            await ShowReferralDialog();
                        },
                        "Cancel",
                        (_, _) => {
                            PopupHelper.DismissAlertDialog(this);
                        }
                    );
                }
            };
        }

        /// <summary>
        /// Stores the current tile's views as the cast target. A cast helper is created only when a
        /// cast URL is given.
        /// </summary>
        void SetExoVideoUri(string title, string url, string imgUrl, PlayerView playerView, ViewGroup root, ViewGroup mediaControllerLayout, MediaRouteButton mediaRouteButtonAndroidX, string chromeCastUrl = "")
        {
            // The cast target views are stored before the URL check, so they change even when no
            // cast helper is created.
            playerViewForCast = playerView;
            rootForCast = root;
            mediaControllerLayoutForCast = mediaControllerLayout;

            // With a cast URL, castHelper is replaced by the instance that GetInstance returns for
            // this tile's views and title.
            if (!string.IsNullOrEmpty(chromeCastUrl))
            {
                // This variable is for chromecast.
                castHelper = CastHelper.GetInstance(this, mediaRouteButtonAndroidX, playerViewForCast, mediaControllerLayoutForCast, rootForCast, chromeCastUrl, title, title, imgUrl);
            }
        }
        /// <summary>
        /// Builds a fresh track selector on every call and hands it to the controller. A new player
        /// is created only when none exists, and it starts at the stored PlayerPosition.
        /// </summary>
        void PreparePlayer(bool playWhenReady, PlayerView simpleExoView, ExoMediaController mediaController)
        {
            try
            {
                // AdaptiveTrackSelection lets the selector switch video quality as the bandwidth
                // changes.
                AdaptiveTrackSelection.Factory videoTrackSelectionFactory = new AdaptiveTrackSelection.Factory();
                trackSelector = new DefaultTrackSelector(this, videoTrackSelectionFactory);
                trackSelector.SetParameters(new DefaultTrackSelector.ParametersBuilder(this));
                // The controller gets this selector even when an existing player, built with an
                // earlier selector, is reused.
                mediaController.TrackSelector = trackSelector;
                lastSeenTrackGroupArray = null;

                if (simpleExoPlayer is null)
                {
                    simpleExoPlayer = new SimpleExoPlayer.Builder(this)
                        .SetTrackSelector(trackSelector).Build();
                    // Registering this activity as the listener routes state and track changes to
                    // OnPlayerStateChanged and OnTracksChanged.
                    simpleExoPlayer.AddListener(this);
                    // Resumes the previous position; callers set PlayerPosition to 0 first when a
                    // fresh start is wanted.
                    simpleExoPlayer.SeekTo(PlayerPosition);
                    playerNeedsPrepare = true;

                    // Only a new player is handed to the controller here. A controller built while
                    // a player already existed received that player in its constructor.
                    mediaController.SetSimpleExoPlayer(simpleExoPlayer);
                }

                simpleExoView.Visibility = ViewStates.Visible;

                PlayerControlExo playerControlView = new PlayerControlExo(simpleExoPlayer);

                // Prepare runs only for a newly built player. A reused player keeps its current
                // media source, so contentUri changes are not applied to it.
                if (playerNeedsPrepare)
                {
                    simpleExoPlayer.Prepare(GetMediaSource());
                    playerNeedsPrepare = false;
                }

                simpleExoView.RequestFocus();
                // Attaching the player makes this tile's view draw its video and subtitles.
                simpleExoView.Player = simpleExoPlayer;

                simpleExoView.SubtitleView.Visibility = ViewStates.Visible;
                simpleExoView.ControllerHideOnTouch = true;
                simpleExoView.ControllerAutoShow = false;
                // A controller timeout of 0 means the built-in controls never hide on their own.
                simpleExoView.ControllerShowTimeoutMs = 0;
                simpleExoView.UseArtwork = false;
                // Setting PlayWhenReady last means playback starts only after the view is attached
                // to this player.
                simpleExoPlayer.PlayWhenReady = playWhenReady;

                // The analytic timer is restarted here as well, because OnPause disposes it.
                if (analyticTimer == null)
                {
                    analyticTimer = new System.Threading.Timer(new TimerCallback(OnTickAnalytic), null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Chooses the media source from contentUri. The content type is derived again here from
        /// whether the URI contains "m3u8", so it does not depend on what the caller set.
        /// </summary>
        IMediaSource GetMediaSource()
        {
            // Override default settings when you have a filename without the ".m3u8" string.
            // Mistakes happen but we need some logic to determine m3u8/hls

            if (!contentUri.ToString().Contains("m3u8"))
            {
                contentType = VideoPlayer.MediaContentType.Other;
            }
            else
            {
                contentType = VideoPlayer.MediaContentType.Hls;
            }

            // The media item wraps contentUri for the source factories below.
            MediaItem mediaItem = new MediaItem.Builder()
                .SetUri(contentUri)
                .Build();

            // Timeouts of 0 are passed through to DefaultHttpDataSource. Cross-protocol redirects
            // let an http URL redirect to https and the reverse.
            DefaultHttpDataSource.Factory dataSourceFactoryForUri = new DefaultHttpDataSource.Factory()
                .SetUserAgent(Util.GetUserAgent(this, "Workout"))
            .SetConnectTimeoutMs(0)
            .SetReadTimeoutMs(0)
            .SetAllowCrossProtocolRedirects(true);

            DefaultDataSourceFactory dataSourceFactory = new DefaultDataSourceFactory(this, Util.GetUserAgent(this, "Workout"));

            switch (contentType)
            {
                // HLS streams always go through the HTTP data source factory.
                case VideoPlayer.MediaContentType.Hls:
                    return new HlsMediaSource.Factory(dataSourceFactoryForUri).CreateMediaSource(mediaItem);
                case VideoPlayer.MediaContentType.Other:
                    // A path inside this app's FilesDir is read through DefaultDataSourceFactory,
                    // which can open local files. Any other URI goes through the HTTP factory.
                    if (contentUri.ToString().Contains(this.FilesDir.AbsolutePath))
                        return new ProgressiveMediaSource.Factory(dataSourceFactory).CreateMediaSource(mediaItem);

                    return new ProgressiveMediaSource.Factory(dataSourceFactoryForUri).CreateMediaSource(mediaItem);
                default:
                    return new HlsMediaSource.Factory(dataSourceFactoryForUri).CreateMediaSource(mediaItem);
            }
        }
        /// <summary>
        /// Keeps the position for the next PreparePlayer, then drops the player. Only the first
        /// non-null controller in this chain abandons audio focus and is cleared; the others stay
        /// set.
        /// </summary>
        void ReleasePlayer()
        {
            if (simpleExoPlayer != null)
            {
                // PlayerPosition is static, so it outlives this activity instance.
                PlayerPosition = simpleExoPlayer.CurrentPosition;
                // The listener is removed before Release, so no state callback arrives from a
                // released player.
                simpleExoPlayer.RemoveListener(this);
                simpleExoPlayer.Release();
                simpleExoPlayer = null;

                if (tvMediaController != null)
                {
                    tvMediaController.AbandonAudio();
                    tvMediaController = null;
                }
                else if (nutritionMediaController != null)
                {
                    nutritionMediaController.AbandonAudio();
                    nutritionMediaController = null;
                }
                else if (newsMediaController != null)
                {
                    newsMediaController.AbandonAudio();
                    newsMediaController = null;
                }
                else if (getStartedMediaController != null)
                {
                    getStartedMediaController.AbandonAudio();
                    getStartedMediaController = null;
                }
                else if (customMediaController != null)
                {
                    customMediaController.AbandonAudio();
                    customMediaController = null;
                }

            }
        }

        #region IExoPlayer Members
        /// <summary>
        /// Empty listener callbacks. Among the player callbacks, only OnPlayerStateChanged and the
        /// OnTracksChanged overload that takes track groups have bodies.
        /// </summary>
        public virtual void OnLoadingChanged(bool isLoading) { }

        public virtual void OnPlaybackParametersChanged(PlaybackParameters playbackParameters) { }
        public virtual void OnPlayerError(ExoPlaybackException error) { }
        /// <summary>
        /// Drives the spinners from the player's state. The spinners of all tiles change together,
        /// because only one player exists.
        /// </summary>
        public void OnPlayerStateChanged(bool playWhenReady, int playbackState)
        {
            switch (playbackState)
            {
                case IPlayer.StateBuffering:
                    {
                        // Buffering also records the viewing start, since the first load of a
                        // video passes through this state.
                        if (VideoStartTime == DateTime.MinValue)
                            VideoStartTime = DateTime.Now;

                        // While casting, local buffering does not show the spinners.
                        if (castHelper != null && castHelper.OnRemoteMedia) return;
                        
                        if (pbTv != null) pbTv.Visibility = ViewStates.Visible;
                        if (pbNews != null) pbNews.Visibility = ViewStates.Visible;
                        if (pbNut != null) pbNut.Visibility = ViewStates.Visible;
                        if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Visible;

                        foreach (View c in listCustomChildView)
                        {
                            ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                            if (pbCustom != null) pbCustom.Visibility = ViewStates.Visible;
                        }   // foreach
                    }
                    break;
                case IPlayer.StateEnded:
                    if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
                    if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
                    if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
                    if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;

                    foreach (View c in listCustomChildView)
                    {
                        ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                        if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
                    }   // foreach

                    // On end the player rewinds to 0, then every completion handler runs. Each
                    // handler acts only if its own isOn flag is set.
                    simpleExoPlayer?.SeekTo(0);
                    PriveRenVid_Completion();

                    DdpNewsVid_Completion();

                    DdpNutVid_Completion();

                    Custom_Completion();
                    break;
                // Idle also hides the spinners, so a stopped or failed load does not leave them
                // spinning.
                case IPlayer.StateIdle:
                    if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
                    if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
                    if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
                    if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;

                    foreach (View c in listCustomChildView)
                    {
                        ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                        if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
                    }   // foreach
                    break;
                // Ready hides the spinners and records the viewing start, if buffering has not
                // already done so.
                case IPlayer.StateReady:
                    if (VideoStartTime == DateTime.MinValue)
                        VideoStartTime = DateTime.Now;

                    if (pbTv != null) pbTv.Visibility = ViewStates.Gone;
                    if (pbNews != null) pbNews.Visibility = ViewStates.Gone;
                    if (pbNut != null) pbNut.Visibility = ViewStates.Gone;
                    if (pbGetStarted != null) pbGetStarted.Visibility = ViewStates.Gone;

                    foreach (View c in listCustomChildView)
                    {
                        ProgressBar pbCustom = c.FindViewById<ProgressBar>(Resource.Id.pbCustom);
                        if (pbCustom != null) pbCustom.Visibility = ViewStates.Gone;
                    }   // foreach
                    break;
            }
        }
        public virtual void OnPositionDiscontinuity() { }
        public virtual void OnPositionDiscontinuity(int reason) { }
        public virtual void OnRepeatModeChanged(int repeatMode) { }
        public virtual void OnSeekProcessed() { }
        public virtual void OnShuffleModeEnabledChanged(bool shuffleModeEnabled) { }
        public virtual void OnTimelineChanged(Timeline timeline, int reason) { }
        public void OnIsPlayingChanged(bool isPlaying)
        {
            
        }
        /// <summary>
        /// Asks the active controller to refresh its track info only when the set of track groups
        /// changes. lastSeenTrackGroupArray is reset in PreparePlayer, so the first tracks of a new
        /// player always count.
        /// </summary>
        public void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections)
        {

            // Update the UI if this is a new series of tracks.
            if (trackGroups != lastSeenTrackGroupArray && trackSelector != null)
            {
                // A null mapping means no tracks are mapped yet. The groups are not recorded, so
                // the next call tries again.
                MappingTrackSelector.MappedTrackInfo mappedTrackInfo = trackSelector.CurrentMappedTrackInfo;
                if (mappedTrackInfo == null)
                {
                    return;
                }

                // Only the first non-null controller, in the order TV, nutrition, news, get
                // started, custom, refreshes its track info.
                if (tvMediaController != null) tvMediaController.CheckTrackInfo();
                else if (nutritionMediaController != null) nutritionMediaController.CheckTrackInfo();
                else if (newsMediaController != null) newsMediaController.CheckTrackInfo();
                else if (getStartedMediaController != null) getStartedMediaController.CheckTrackInfo();
                else customMediaController?.CheckTrackInfo();

                lastSeenTrackGroupArray = trackGroups;
            }
        }
        #endregion

        #region ICastHelperStateListener Members
        /// <summary>
        /// Records which tile was playing, so CheckIfVideosPlaying can resume it locally after the
        /// cast ends. News sets its flag only when it is a video rather than an image.
        /// </summary>
        public void OnCastStarted()
        {
			if (isOnPriveRen)
			{
				priveRenVideoWasPlaying = true;
			}
			else if (isOnCustom)
			{
				customWasPlaying = true;
			}
			else if (isOnNutrition)
			{
				ddpNutVideoWasPlaying = true;
			}
			else if (isOnNews)
			{
				if (!ddpNews.News.IsImage)
				{
					newsVideoWasPlaying = true;
				}
			}
			else if (isOnGetStarted)
			{
				videoWasPlaying = true;
			}

			try
            {
                // The remote controller is built before the local player is released, then the
                // local view is hidden and the cast controls shown in the same container.
                remoteMediaController = new RemoteMediaController(this, rootForCast, castHelper);
                ReleasePlayer();
                // The full-screen button is hidden while casting. StopTv, StopCustom,
                // StopNutrition, StopGetStarted and OnCastStopped show it again.
                mediaControllerLayoutForCast.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Invisible;
                playerViewForCast.Visibility = ViewStates.Invisible;
                mediaControllerLayoutForCast.Visibility = ViewStates.Visible;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Pausing on the cast device leaves the local tile as it is.
        /// </summary>
        public virtual void OnCastPaused()
        {
        }
        /// <summary>
        /// Runs on the UI thread because the cast callback thread is not guaranteed. The remote
        /// position becomes PlayerPosition, so local playback resumes where the cast stopped.
        /// </summary>
        public void OnCastStopped(bool isCompleted)
        {
            RunOnUiThread(() =>
            {
                remoteMediaController?.DisposeController();
                // Example: a remote position of 300000 becomes PlayerPosition, and PreparePlayer's
                // SeekTo reads it as milliseconds, so local playback starts 5 minutes in.
                PlayerPosition = castHelper.GetRemotePlayerCurrentPosition();

                // After a completed cast nothing is restored. After an interrupted one, the active
                // tile's local player view comes back and CheckIfVideosPlaying restarts it from
                // the flags set in OnCastStarted.
                if (!isCompleted)
                {
                    castHelper.Stop();

                    // After disabling Cast, revert the UI to Simple/Exo player.

                    // For Tv Video.
                    if (isOnPriveRen)
                    {
                        rlMediaControllerTv.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
                        // The cast controls go invisible and the local player view comes back with
                        // a transparent background, ready for CheckIfVideosPlaying.
                        rlMediaControllerTv.Visibility = ViewStates.Invisible;
                        playerViewPriveRen.Visibility = ViewStates.Visible;
                        playerViewPriveRen.SetBackgroundColor(Color.Transparent);
                    }

                    // For Nutrition Video.
                    else if (isOnNutrition)
                    {
                        rlMediaControllerNut.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
                        rlMediaControllerNut.Visibility = ViewStates.Invisible;
                        playerViewDdpNut.Visibility = ViewStates.Visible;
                        playerViewDdpNut.SetBackgroundColor(Color.Transparent);
                    }

                    // For News Video.
                    else if (isOnNews)
                    {
                        rlMediaControllerNews.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
                        rlMediaControllerNews.Visibility = ViewStates.Invisible;
                        playerViewDdpNews.Visibility = ViewStates.Visible;
                        playerViewDdpNews.SetBackgroundColor(Color.Transparent);
                    }

                    // For GetStarted Video.
                    else if (isOnGetStarted)
                    {
                        rlMediaController.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
                        rlMediaController.Visibility = ViewStates.Invisible;
                        playerViewGetStarted.Visibility = ViewStates.Visible;
                        playerViewGetStarted.SetBackgroundColor(Color.Transparent);
                    }

                    // For Custom Tile.
                    else if (isOnCustom)
                    {
                        foreach (View c in listCustomChildView)
                        {
                            PlayerView playerViewCustom = c.FindViewById<PlayerView>(Resource.Id.playerViewDdpCustom);
                            RelativeLayout rlMediaControllerCustom = c.FindViewById<RelativeLayout>(Resource.Id.rlMediaControllerCustom);

                            rlMediaControllerCustom.FindViewById<ImageButton>(Resource.Id.ibFull).Visibility = ViewStates.Visible;
                            rlMediaControllerCustom.Visibility = ViewStates.Invisible;
                            playerViewCustom.Visibility = ViewStates.Visible;
                            playerViewCustom.SetBackgroundColor(Color.Transparent);
                        }   // foreach
                    }

                    // Restarts the tile flagged in OnCastStarted, from the position taken from the
                    // cast player above.
                    CheckIfVideosPlaying();
                }
            });
        }
        /// <summary>
        /// Local position in milliseconds, or 0 when no player exists.
        /// </summary>
        public long GetLocalPlayerPosition()
        {
            return simpleExoPlayer?.CurrentPosition ?? 0;
        }

        #endregion
        /// <summary>
        /// More empty player listener callbacks; they have no effect here.
        /// </summary>
        public void OnAudioAttributesChanged(AudioAttributes audioAttributes)
        {
            
        }

        public void OnAudioSessionIdChanged(int audioSessionId)
        {
            
        }

        public void OnAvailableCommandsChanged(IPlayer.Commands availableCommands)
        {
            
        }

        public void OnCues(CueGroup cueGroup)
        {
            
        }

        public void OnDeviceInfoChanged(DeviceInfo deviceInfo)
        {
            
        }

        public void OnDeviceVolumeChanged(int volume, bool muted)
        {
           
        }

        public void OnEvents(IPlayer player, IPlayer.Events events)
        {
            
        }

        public void OnIsLoadingChanged(bool isLoading)
        {
            
        }

        public void OnMaxSeekToPreviousPositionChanged(long maxSeekToPreviousPositionMs)
        {
            
        }

        public void OnMediaItemTransition(MediaItem mediaItem, int reason)
        {
            
        }

        public void OnMediaMetadataChanged(MediaMetadata mediaMetadata)
        {
            
        }

        public void OnMetadata(Metadata metadata)
        {
            
        }

        public void OnPlayWhenReadyChanged(bool playWhenReady, int reason)
        {
            
        }

        public void OnPlaybackStateChanged(int playbackState)
        {
            
        }

        public void OnPlaybackSuppressionReasonChanged(int playbackSuppressionReason)
        {
            
        }

        public void OnPlayerError(PlaybackException error)
        {
            
        }

        public void OnPlayerErrorChanged(PlaybackException error)
        {
            
        }

        public void OnPlaylistMetadataChanged(MediaMetadata mediaMetadata)
        {
            
        }

        public void OnRenderedFirstFrame()
        {
            
        }

        public void OnSeekBackIncrementChanged(long seekBackIncrementMs)
        {
            
        }

        public void OnSeekForwardIncrementChanged(long seekForwardIncrementMs)
        {
            
        }

        public void OnSkipSilenceEnabledChanged(bool skipSilenceEnabled)
        {
            
        }

        public void OnSurfaceSizeChanged(int width, int height)
        {
            
        }

        public void OnTrackSelectionParametersChanged(TrackSelectionParameters parameters)
        {
            
        }

        public void OnTracksChanged(Com.Google.Android.Exoplayer2.Tracks tracks)
        {
            
        }

        public void OnVideoSizeChanged(VideoSize videoSize)
        {
            
        }

        public void OnVolumeChanged(float volume)
        {
           
        }
    }
}
