/*
 * Drives the app's dashboard end to end through the host. Each test logs in a new subscriber, with
 * an optional change to server data made first, then taps, types and reads the device's rendered
 * screen text. A Shown presenter takes the app's place in the IoC container, recording every view
 * model the app asks to show and, while PassOn is true, forwarding it so the screen really
 * changes. Dispose puts back the shared static state each test may change (network access, screen
 * layout and presenter). Tests that change shared server data restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using MvvmCross;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// The dashboard through the host: a Subscriber (paid by the test's own billing call) logs in on the screens and
    /// sees the tiles, plays their videos, opens their screens and answers the dashboard's prompts; the side menu.
    /// </summary>
    [Collection("Host")]
    public sealed class DashboardScreenTests : IDisposable
    {
        /// <summary>
        /// Every login here uses this one password; only the email differs, so each test gets its
        /// own server user.
        /// </summary>
        private const string Password = "secret-1";
        /// <summary>
        /// The host fixture shared by the "Host" collection: it gives the device, the server's data
        /// and URL, and Wait for screen text.
        /// </summary>
        private readonly HostApp app;
        /// <summary>
        /// The presenter wrapper installed by the latest LogIn or StartAgain. It stays null until a
        /// login runs, which is why Dispose uses ?. on it.
        /// </summary>
        private Shown shown;

        /// <summary>
        /// xUnit passes in the HostApp shared by every test class in the "Host" collection, so
        /// server data outlives each test.
        /// </summary>
        public DashboardScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>
        /// Runs after each test. It turns the network back on, because the offline and retry tests
        /// switch it off, and puts the layout back to normal, because OnATablet sets it large.
        /// Removing the wrapper re-registers the app's own presenter.
        /// </summary>
        public void Dispose()
        {
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            FenveTro.Android.Session.ScreenLayout = global::Android.Content.Res.ScreenLayout.SizeNormal;
            shown?.Remove();
        }

        /// <summary>
        /// A new install: a Subscriber on the program (2: "Power Builder" from this week) logs in on the screens and the
        /// dashboard opens. The arrangement runs on the server before the login; the screens shown are recorded.
        /// </summary>
        private async Task<(Device Device, ServerData.User User)> LogIn(string email, int programId = 2, Action<ServerData.User> arrange = null)
        {
            // The callback gets the new user: the test's arrangement runs first, then Shown is
            // installed, so every screen from the login onward is recorded and passed on.
            var user = await app.LogInSubscriberAsync(email, Password, user =>
            {
                arrange?.Invoke(user);
                shown = Shown.Install(true);
            }, programId: programId);
            // The host's device is the one the login ran on; tests tap and read it directly.
            return (app.Device, user);
        }

        [Fact]
        public async Task A_subscriber_sees_the_tiles_points_and_rank_from_the_server()
        {
            // The arrangement adds 1250 points before login, which the tile shows with a group
            // separator as "1,250". As the only points holder, the user ranks 1.
            var (device, _) = await LogIn("dash-tiles@example.com", arrange: user => app.Server.Data.Workouts.AddPoints(user.Id, 1250, "Welcome"));

            var screen = device.Screen();
            Assert.StartsWith("== DashboardView", screen);
            Assert.DoesNotContain("-- dialog", screen);
            Assert.Contains("tvTitle TextView \"GET STARTED\"", screen);
            Assert.Contains("tvNextUpName TextView \"POWER HOUR\"", screen);
            Assert.Contains("tvNextUpDuration TextView \"55 MIN\"", screen);
            Assert.Contains("tvHours TextView \"00\"", screen);
            Assert.Contains("tvPriveRenTitle TextView \"BEFORE YOU START POWER BUILDER\"", screen);
            Assert.Contains("tvDdpNewsTitle TextView \"Studio News\"", screen);
            Assert.Contains("tvNutritionTitle TextView \"SMOOTHIE BASICS\"", screen);
            Assert.Contains("tvCustomTitle TextView \"STRETCH BREAK\"", screen);
            Assert.Contains("tvCustomTitle TextView \"GREEN BOWL\"", screen);
            Assert.Contains("tvPoints TextView \"1,250\"", screen);
            Assert.Contains("tvRank TextView \"1\"", screen);
        }

        [Fact]
        public async Task The_tiles_open_the_workout_the_live_class_the_custom_workout_the_recipe_and_the_scorecard()
        {
            var (device, user) = await LogIn("dash-routes@example.com");
            // The workout the POWER HOUR tile should open is found the way the check expects: week
            // 1's workouts ordered by day, then by ordinal, taking the first.
            var next = app.Server.Data.Programs.ProgramOf(user).Weeks.Single(w => w.Number == 1).Workouts.OrderBy(x => x.Day).ThenBy(x => x.Ordinal).First();
            var live = app.Server.Data.Workouts.LiveWorkouts.First();
            // With PassOn off, each tapped tile's view model is only recorded. The dashboard stays
            // in front, so the next tile can be tapped from the same screen.
            shown.PassOn = false;

            device.Tap("POWER HOUR");
            var detail = shown.Last<VideosDetailViewModel>();
            device.Tap("ibShowLiveDetails");
            var liveDetail = shown.Last<LiveWorkoutDetailViewModel>();
            device.Tap("YOUR OWN WORKOUT");
            var custom = shown.Latest;
            device.Tap("GREEN BOWL");
            var recipe = shown.Last<NutritionRecipeSummaryViewModel>();
            device.Tap("btnScoreCard");

            // The detail view model must carry both the video and the user-program video of that
            // first workout.
            Assert.Equal((next.VideoId, next.Id), (detail.VideoId, detail.UserProgramVideoId));
            Assert.Equal(live.Id, liveDetail.LiveWorkoutId);
            Assert.IsType<CustomVideoDetailViewModel>(custom);
            Assert.Equal(603, recipe.RecipeId);
            Assert.IsType<ScoreCardViewModel>(shown.Latest);
        }

        [Fact]
        public async Task The_news_link_opens_its_page_over_the_tiles_and_back_closes_it()
        {
            var (device, _) = await LogIn("dash-news@example.com");

            // The page opens in a WebView on the dashboard itself, so the page's text has no news
            // title, and Back brings the tiles back.
            device.Tap("ibNewsLink");
            var page = device.Screen();
            device.Back();

            Assert.Contains("wvDash WebView loaded https://news.fitstream.example/studio", page);
            Assert.DoesNotContain("tvDdpNewsTitle", page);
            Assert.Contains("tvDdpNewsTitle TextView \"Studio News\"", device.Screen());
        }

        [Fact]
        public async Task Without_the_alarm_app_the_alarm_tile_links_to_its_store_page()
        {
            var (device, _) = await LogIn("dash-alarm@example.com");
            // Before the tap, the alarm tile shows its store prompt because the alarm app is not
            // installed on the device.
            Assert.Contains("tvAlarmText TextView \"AVAILABLE ON GOOGLE PLAY:\"", device.Screen());

            device.Tap("DOWNLOAD APP");

            Assert.Contains("opened: market://details?id=com.fenvetro.alarm.android", device.Screen());
        }

        [Fact]
        public async Task Offline_the_dashboard_shows_the_last_tiles_or_the_offline_tile_when_none_are_kept()
        {
            var (device, user) = await LogIn("dash-offline@example.com");
            // The network goes off only after login, so the dashboard has already been loaded and
            // cached once.
            Connectivity.SetNetworkAccess(NetworkAccess.None);

            // Side menu row 0 reopens the dashboard, which with no network reads the tiles it
            // kept.
            device.Tap("llSideMenu 0");
            var kept = device.Screen();
            // Deleting this user's DashboardCache rows leaves nothing kept, so the second reopen
            // must fall back to the offline tile.
            Mvx.IoCProvider.Resolve<IDatabaseService>().DeleteItems<DashboardCache>(x => x.UserId == user.Id);
            device.Tap("llSideMenu 0");
            var none = device.Screen();

            Assert.Contains("tvWorkoutStatusGreeting TextView \"No internet connection\"", kept);
            Assert.Contains("tvNextUpName TextView \"POWER HOUR\"", kept);
            Assert.Contains("tvHeader TextView \"No internet connection\"", none);
            Assert.DoesNotContain("tvNextUpName", none);
        }

        [Fact]
        public async Task A_stored_unfinished_workout_is_offered_and_resumed_at_its_detail()
        {
            // The stored workout is NextUp with video 5 and user-program video 77. Store always
            // sets PreviousSection to 1, and all three values must reach the detail screen.
            var (device, user) = await LogIn("dash-resume@example.com", arrange: user => Store(user, WorkoutTypes.NextUp, 5, 77));

            Assert.Contains("You did not finish your last workout. Do you want to resume it?", device.Screen());
            device.Tap("Yes");

            var detail = shown.Last<VideosDetailViewModel>();
            Assert.Equal((5, 77, 1), (detail.VideoId, detail.UserProgramVideoId, detail.PreviousSection));
        }

        [Theory]
        [InlineData(WorkoutTypes.Custom, "Yes", typeof(CustomVideoDetailViewModel))]
        [InlineData(WorkoutTypes.Live, "Yes", typeof(LiveWorkoutDetailViewModel))]
        [InlineData(WorkoutTypes.Live, "No", typeof(DashboardViewModel))]
        public async Task The_resume_prompt_opens_a_custom_or_live_workout_or_forgets_it(WorkoutTypes type, string answer, Type opened)
        {
            // The email includes type and answer so each case logs in a new user. The stored
            // workout has video 9 and no user-program video.
            var (device, user) = await LogIn("dash-resume-" + type + answer + "@example.com", arrange: user => Store(user, type, 9, null));

            device.Tap(answer);

            // This waits up to 15 seconds for the expected screen. For "No" that is the dashboard,
            // which the login already recorded.
            shown.Last(opened);
            Assert.IsType(opened, shown.Latest);
            if (shown.Latest is LiveWorkoutDetailViewModel live)
                Assert.Equal(9, live.LiveWorkoutId);
            // Answering Yes keeps the stored row in the database and answering No removes it, so
            // the row's presence must match the answer.
            Assert.Equal(answer == "Yes", Mvx.IoCProvider.Resolve<IDatabaseService>().GetItem<UnfinishedWorkout>(x => x.UserId == user.Id) != null);
        }

        /// <summary>Stores the user's unfinished workout in the app's database, as a workout screen does when it is left.</summary>
        private static void Store(ServerData.User user, WorkoutTypes type, int? videoId, int? userProgramVideoId)
        {
            // Writes straight to the app's database through the IoC container, so the dashboard
            // finds the row when it opens after login.
            Mvx.IoCProvider.Resolve<IDatabaseService>().InsertUpdateItem(new UnfinishedWorkout
            {
                UserId = user.Id, WorkoutType = type, VideoId = videoId, UserProgramVideoId = userProgramVideoId, PreviousSection = 1
            });
        }

        [Fact]
        public async Task The_referral_question_is_answered_once_and_the_server_keeps_the_answer()
        {
            var (device, user) = await LogIn("dash-referral@example.com", arrange: ForgetReferral);
            // Index 1 of the server's sources is the one the picker selects when "1" is typed into
            // it.
            var source = app.Server.Data.SignUp.ReferralSources[1];

            Assert.Contains("How did you hear about us?", device.Screen());
            device.Tap("rlReferralSources");
            device.Type("ReferralListNumberPicker", "1");
            device.Tap("OK");
            device.Tap("btnContinue");

            // Waits until the loading indicator is gone (false means wait for its absence); then
            // no dialog may remain, and the server must hold the chosen source.
            Assert.DoesNotContain("-- dialog", app.Wait("tv_loading", false));
            Assert.Equal(source.Id, app.Server.Data.SignUp.ProfileOf(user.Id).ReferralId);
        }

        [Fact]
        public async Task A_referral_answer_that_fails_to_send_offers_a_retry()
        {
            var (device, _) = await LogIn("dash-referral-retry@example.com", arrange: ForgetReferral);
            // OK without typing accepts the picker's current value, so there is an answer to send.
            device.Tap("rlReferralSources");
            device.Tap("OK");
            // Network access is cut between choosing and sending, so the send fails and the error
            // dialog appears.
            Connectivity.SetNetworkAccess(NetworkAccess.None);

            device.Tap("btnContinue");

            var screen = app.Wait("There was an error processing that request");
            Assert.Contains("[Retry]", screen);
        }

        private void ForgetReferral(ServerData.User user)
        {
            // The profile's referral is set to 0 and saved before login; the tests using this
            // expect the dashboard to ask the question.
            var profile = app.Server.Data.SignUp.ProfileOf(user.Id);
            profile.ReferralId = 0;
            app.Server.Data.SignUp.SaveProfile(user.Id, profile);
        }

        [Fact]
        public async Task A_gift_subscription_is_announced_once()
        {
            // The email is put on the server's gift list before the account logs in, so the login
            // finds it.
            app.Server.Data.SignUp.GiftEmails.Add("dash-gift@example.com");
            var (device, _) = await LogIn("dash-gift@example.com");

            var screen = device.Screen();
            device.Tap("Yes");
            // After Yes closes the notice, reopening the dashboard from the side menu must not
            // show it again.
            device.Tap("llSideMenu 0");

            Assert.Contains("-- dialog \"Congratulations\"", screen);
            Assert.Contains("You have received a gift subscription. Enjoy!", screen);
            Assert.DoesNotContain("gift subscription", device.Screen());
        }

        [Fact]
        public async Task A_completed_program_leads_to_the_program_change()
        {
            // Every workout of every week is marked completed, so the program is finished by the
            // time the dashboard opens.
            var (device, user) = await LogIn("dash-completed@example.com", arrange: user => app.Server.Data.Programs.ProgramOf(user).Weeks.SelectMany(w => w.Workouts).ToList().ForEach(w => w.Completed = true));

            var screen = device.Screen();
            device.Tap("llChangePrgramDropDown");
            device.Tap("rvChangePrgramProgram 0");
            var picked = device.Screen();
            device.Tap("btnChangePrgramSelect");

            Assert.True(shown.Last<ChangeProgramViewModel>().IsFromDashboard);
            Assert.True(SessionContext.ProgramComletionData.IsProgramCompleted);
            Assert.StartsWith("== ChangeProgramView", screen);
            Assert.Contains("tvChangePrgramHeading TextView \"CONGRATULATIONS!!! YOU'VE COMPLETED\"", screen);
            Assert.Contains("tvChangePrgramProgramName TextView \"Power Builder\"", screen);
            Assert.Contains("tvChangePrgramPoints TextView \"POINTS\"", screen);
            Assert.Contains("tvChangePrgramSelected TextView \"Power Builder\"", picked);
            // The completed count shown must equal all workouts in the program, counted the same
            // way the arrangement marked them.
            Assert.Contains("tvChangePrgrmWorkoutCompleted TextView \"" + app.Server.Data.Programs.ProgramOf(user).Weeks.SelectMany(w => w.Workouts).Count() + "\"", screen);
            // The toast appears after selecting the program; only then has the server reset the
            // program, so the check below runs after it.
            app.Wait("toast: Your program was updated.");
            Assert.DoesNotContain(app.Server.Data.Programs.ProgramOf(user).Weeks.SelectMany(w => w.Workouts), w => w.Completed);
        }

        [Fact]
        public async Task A_user_on_the_default_program_is_sent_to_program_selection()
        {
            // Program 1 here leads the dashboard to send the user on to program selection.
            var (device, _) = await LogIn("dash-default@example.com", programId: 1);

            Assert.True(shown.Last<ProgramSelectionViewModel>().IsFromDashboard);
        }

        [Fact]
        public async Task A_gifted_user_on_the_default_program_goes_to_program_selection_from_the_gift_notice()
        {
            app.Server.Data.SignUp.GiftEmails.Add("dash-gift-default@example.com");
            var (device, _) = await LogIn("dash-gift-default@example.com", programId: 1);
            // While the gift notice is open, the dashboard is still the latest screen; only Yes
            // moves on to program selection.
            Assert.IsType<DashboardViewModel>(shown.Latest);

            device.Tap("Yes");

            Assert.True(shown.Last<ProgramSelectionViewModel>().IsFromDashboard);
        }

        [Fact]
        public async Task After_three_workouts_the_user_is_asked_to_rate_the_app_and_the_answer_is_kept()
        {
            // Three logged workouts before login make the dashboard ask for a rating.
            var (device, user) = await LogIn("dash-rate@example.com", arrange: LogThreeWorkouts);

            // The first answer leads to the store prompt, and its accepting answer opens the store
            // and records the rate type on the server.
            device.Tap("Yeah, I love it!");
            device.Tap("Absolutely!");

            Assert.Contains("opened: market://details?id=", device.Screen());
            Assert.Equal("RATE_BUTTON_PRESSED", app.Server.Data.Dashboard.RateSelectionOf(user.Id).RateType);
        }

        [Fact]
        public async Task A_user_who_does_not_love_the_app_is_offered_the_feedback_page()
        {
            var (device, user) = await LogIn("dash-feedback@example.com", arrange: LogThreeWorkouts);

            // The negative answer leads to the feedback prompt; accepting opens the help page and
            // records the feedback rate type.
            device.Tap("It could be better");
            device.Tap("Send Feedback");

            Assert.Contains("opened: https://help.flexstudio.example/hc/en-us/requests/new", device.Screen());
            Assert.Equal("FEEDBACK_BUTTON_PRESSED", app.Server.Data.Dashboard.RateSelectionOf(user.Id).RateType);
        }

        private void LogThreeWorkouts(ServerData.User user)
        {
            // Each log is 1800 seconds and 300 calories, three in all, written to the server
            // before the app logs in.
            for (int i = 0; i < 3; i++)
                app.Server.Data.Workouts.AddLog(user, new ServerData.WorkoutLog { Name = "CUSTOM WORKOUT", Duration = 1800, CaloriesBurned = 300 });
        }

        [Fact]
        public async Task A_newer_app_version_is_recommended_with_a_link_to_the_store()
        {
            // The server's version is saved, then raised above the app's, and the app's flag is
            // cleared so the version check runs again on this login.
            var latest = app.Server.Data.Account.LatestVersion;
            app.Server.Data.Account.LatestVersion = "9.0.0";
            SessionContext.IsVersionAlreadyChecked = false;
            try
            {
                var (device, _) = await LogIn("dash-newer@example.com");
                Assert.Contains("-- dialog \"New Version\"", device.Screen());

                device.Tap("Update");

                Assert.Contains("opened: market://details?id=com.fenvetro.android", device.Screen());
            }
            finally
            {
                // Restores the version and clears the available flag so later tests do not get the
                // New Version dialog.
                app.Server.Data.Account.LatestVersion = latest;
                SessionContext.IsVersionUpdateAvailable = false;
            }
        }

        [Fact]
        public async Task The_settings_support_screen_opens_the_help_page()
        {
            var (device, _) = await LogIn("dash-support@example.com");

            // Row 9 of the side menu is Settings, where the support button lives.
            device.Tap("llSideMenu 9");
            device.Tap("btnSupport");
            Assert.StartsWith("== SupportView", device.Screen());
            device.Tap("btnContactSupport");

            Assert.Contains("opened: https://help.flexstudio.example/hc/en-us/requests/new", device.Screen());
        }

        [Fact]
        public async Task Each_side_menu_row_runs_its_command_and_opens_its_screen()
        {
            // The expected screens in side menu order, rows 0 to 9. Row 10, logout, is checked
            // separately after the loop.
            var rows = new[]
            {
                typeof(DashboardViewModel), typeof(MyProgramViewModel), typeof(WorkoutsViewModel), typeof(ScoreCardViewModel),
                typeof(GuideViewModel), typeof(NutritionPlanSelectionViewModel), typeof(NutritionRecipesViewModel),
                typeof(PriverenViewModel), typeof(MessagesViewModel), typeof(SettingsViewModel)
            };
            var (device, _) = await LogIn("dash-menu@example.com");
            for (int row = 0; row < rows.Length; row++)
            {
                // The side menu is tapped from the dashboard. When the last row opened another
                // screen, the app is started again, since StartAgain lands on the dashboard.
                if (device.TopActivity is not FenveTro.Android.Views.DashboardView)
                    device = StartAgain();
                device.Tap("llSideMenu " + row);
                // Waits until the screen header names the view matching the row, as in
                // MyProgramViewModel to "== MyProgramView".
                var screen = app.Wait("== " + rows[row].Name.Replace("ViewModel", "View"));

                Assert.IsType(rows[row], shown.Latest);
                Assert.StartsWith("== " + rows[row].Name.Replace("ViewModel", "View"), screen);
            }

            // A fresh start gives the dashboard for the logout row, whatever screen row 9 left in
            // front.
            device = StartAgain();
            device.Tap("llSideMenu 10");
            Assert.Contains("Are you sure you want to log out, Ann?", device.Screen());
            device.Tap("Yes");
            Assert.StartsWith("== LoginView", device.Screen());
        }

        /// <summary>The app started again on the same install: the user, still logged in, is on the dashboard.</summary>
        private Device StartAgain()
        {
            // install: false keeps the app's data, so the session survives the restart. A new
            // Shown is installed for the new start and its screens.
            var device = app.Start(install: false);
            shown = Shown.Install(true);
            return device;
        }

        [Fact]
        public async Task The_get_started_video_plays_in_its_tile_and_is_kept_as_watched()
        {
            var (device, user) = await LogIn("dash-get-started@example.com");
            // Switches to the tablet layout after login, so tile videos play in place instead of
            // in the full screen player.
            OnATablet();

            device.Tap("GET STARTED");

            Assert.Contains("playerViewDdpCustom PlayerView playing " + app.Server.Url + "media/videos/dashboard/getting-started.m3u8", device.Screen());
            // Playing the get-started video also marks it as watched on the server for this user.
            Assert.True(app.Server.Data.Dashboard.HasWatched(user.Id, 201));
        }

        [Fact]
        public async Task A_custom_video_tile_plays_in_its_tile()
        {
            var (device, _) = await LogIn("dash-custom-video@example.com");
            OnATablet();

            device.Tap("STRETCH BREAK");

            Assert.Contains("playerViewDdpCustom PlayerView playing " + app.Server.Url + "media/videos/dashboard/stretch-break.m3u8", device.Screen());
        }

        [Fact]
        public async Task Without_a_news_tile_a_tiles_video_played_to_its_end_shows_the_tile_again()
        {
            var dashboard = app.Server.Data.Dashboard;
            // The tile with Id 601 is the STRETCH BREAK tile; both it and the news are shared
            // server data, so the old values are kept for the finally block.
            var (news, stretch) = (dashboard.News, dashboard.CustomTiles.Single(t => t.Id == 601));
            var duration = stretch.Duration;
            dashboard.News = null;
            // A one-second duration makes the video end almost at once, so the test sees the end
            // quickly.
            stretch.Duration = "00:00:01";
            try
            {
                var (device, _) = await LogIn("dash-no-news@example.com");
                OnATablet();

                device.Tap("STRETCH BREAK");

                // At its end the video leaves the tile, which shows its thumbnail and play button again.
                app.Wait("playerViewDdpCustom PlayerView playing", false);
            }
            finally
            {
                // Restores the news and duration so later tests see the usual tiles.
                dashboard.News = news;
                stretch.Duration = duration;
            }
        }

        [Fact]
        public async Task With_no_cast_device_found_the_tv_tile_plays_on_the_device()
        {
            var (device, user) = await LogIn("dash-cast@example.com");
            OnATablet();

            // This tile carries the cast controls. With no cast device found, it plays on the
            // device itself.
            device.Tap("BEFORE YOU START POWER BUILDER");

            var screen = device.Screen();
            Assert.Contains("playerViewDdpCustom PlayerView playing " + app.Server.Url + "media/videos/dashboard/beginner-basics-intro.m3u8", screen);
            // No route button may remain on the screen when no cast device is found.
            Assert.DoesNotContain("mediaRouteButtonCustom", screen);
            Assert.True(app.Server.Data.Dashboard.HasWatched(user.Id, 401));
        }

        [Fact]
        public async Task On_a_phone_a_tiles_video_plays_in_the_full_screen_player_and_back_returns_to_the_tiles()
        {
            var (device, _) = await LogIn("dash-phone@example.com");

            device.Tap("STRETCH BREAK");
            var player = device.Screen();
            device.Back();

            // On the default phone layout, the tap opens the full screen player activity; Back
            // returns to the dashboard.
            Assert.StartsWith("== VideoPlayer", player);
            Assert.Contains("playerView PlayerView playing " + app.Server.Url + "media/videos/dashboard/stretch-break.m3u8", player);
            // The position text shows the video's eight-minute length next to a start of 00:00.
            Assert.Contains("exo_position TextView \"00:00 / 08:00\"", player);
            Assert.Contains("tvCustomTitle TextView \"STRETCH BREAK\"", device.Screen());
        }

        [Fact]
        public async Task The_tiles_show_no_cast_controls_until_a_cast_and_the_nutrition_tile_plays_its_video()
        {
            var (device, _) = await LogIn("dash-tile-controls@example.com");
            var tiles = device.Screen();

            device.Tap("SMOOTHIE BASICS");

            // Before any cast, the tiles' text has no full-screen control.
            Assert.DoesNotContain("ibFull", tiles);
            Assert.Contains("playerView PlayerView playing " + app.Server.Url + "media/videos/dashboard/smoothie-basics.m3u8", device.Screen());
        }

        [Fact]
        public async Task On_a_phone_the_full_screen_player_hands_its_video_to_the_cast_button_and_with_no_cast_device_plays_it()
        {
            var (device, _) = await LogIn("dash-phone-cast@example.com");

            device.Tap("BEFORE YOU START POWER BUILDER");

            // The cast framework hides the route button it is given when it finds no cast device.
            var player = device.TopActivity;
            // Looks the route button up by its resource name in the player activity and expects it
            // Gone. The ?. turns a missing view into null, which fails the check.
            Assert.Equal(global::Android.Views.ViewStates.Gone, player.FindViewById(player.Resources.GetIdentifier("mediaRouteButton", "id", player.PackageName))?.Visibility);
            Assert.Contains("playerView PlayerView playing " + app.Server.Url + "media/videos/dashboard/beginner-basics-intro.m3u8", device.Screen());
        }

        /// <summary>The screen is a tablet's (the app read a phone's at its start): the tiles play their videos in place.</summary>
        private void OnATablet()
        {
            // The app's static layout value is switched to large; Dispose switches it back to
            // normal.
            FenveTro.Android.Session.ScreenLayout = global::Android.Content.Res.ScreenLayout.SizeLarge;
        }

        /// <summary>Records the view models the app asks to show, then (when passing them on) has the app's presenter show them.</summary>
        private sealed class Shown : IMvxViewPresenter
        {
            /// <summary>
            /// The presenter being wrapped: the app's own. Show forwards to it while PassOn is
            /// true, and Close always does.
            /// </summary>
            private readonly IMvxViewPresenter inner;
            /// <summary>
            /// Locked on every access, because Show may run on other threads (view models may
            /// initialize from Task.Run) while tests read.
            /// </summary>
            private readonly List<IMvxViewModel> viewModels = new List<IMvxViewModel>();

            private Shown(IMvxViewPresenter inner)
            {
                this.inner = inner;
            }

            /// <summary>False: the screens asked for are only recorded, so the dashboard stays in front.</summary>
            public bool PassOn { get; set; }

            /// <summary>
            /// Wraps whatever presenter is registered. When that is an earlier Shown, its inner is
            /// used instead, so wrappers never chain and Remove always puts back the app's
            /// presenter.
            /// </summary>
            public static Shown Install(bool passOn)
            {
                var current = Mvx.IoCProvider.Resolve<IMvxViewPresenter>();
                var shown = new Shown(current is Shown previous ? previous.inner : current) { PassOn = passOn };
                Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(shown);
                return shown;
            }

            /// <summary>
            /// Re-registers the wrapped presenter, undoing Install.
            /// </summary>
            public void Remove() => Mvx.IoCProvider.RegisterSingleton(inner);

            /// <summary>
            /// The last view model of the type the app asked to show, waited for (the app asks once the view model's
            /// Initialize has answered, which may be from Task.Run); it fails when none comes.
            /// </summary>
            public T Last<T>() => (T)Last(typeof(T));

            /// <summary>
            /// SpinUntil polls for up to 15 seconds. If no match arrives it just returns, and
            /// Enumerable.Last then throws InvalidOperationException. With several matches, the
            /// latest one is returned.
            /// </summary>
            public object Last(Type type)
            {
                SpinWait.SpinUntil(() => { lock (viewModels) return viewModels.Any(type.IsInstanceOfType); }, TimeSpan.FromSeconds(15));
                lock (viewModels)
                    return viewModels.Last(type.IsInstanceOfType);
            }

            /// <summary>
            /// The most recently requested view model of any type, or null when none has been
            /// requested yet; it does not wait.
            /// </summary>
            public IMvxViewModel Latest
            {
                get
                {
                    lock (viewModels)
                        return viewModels.LastOrDefault();
                }
            }

            /// <summary>
            /// Every request is recorded, even when not passed on. The cast means requests must
            /// carry a view model instance, or an InvalidCastException follows. When not passing
            /// on, false is answered and nothing is shown.
            /// </summary>
            public Task<bool> Show(MvxViewModelRequest request)
            {
                lock (viewModels)
                    viewModels.Add(((MvxViewModelInstanceRequest)request).ViewModelInstance);
                return PassOn ? inner.Show(request) : Task.FromResult(false);
            }

            /// <summary>
            /// Closing is never recorded and is always handed to the app's presenter.
            /// </summary>
            public Task<bool> Close(IMvxViewModel viewModel) => inner.Close(viewModel);
        }
    }
}
