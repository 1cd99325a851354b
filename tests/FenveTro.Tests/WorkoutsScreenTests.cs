/*
 * Drives the workouts screens end to end through the shared host. Each test logs in a fresh user
 * with a chosen role and opens the workouts list from the side menu. It then taps and types on the
 * fake device and checks the rendered screen text, the app's local database and the stub server's
 * records. OpenWorkouts assigns the device field that the other helpers tap on, so every test
 * calls it first. Tests switch Connectivity off to exercise failed saves, downloads and
 * completions, and Dispose turns network access back on after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using AndroidHost;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using MvvmCross;
using MvvmCross.Navigation;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// The workouts screens through the host: a Subscriber (paid by the test's own billing call) logs in on the screens,
    /// browses, filters and searches the workouts, orders the categories, does a video, a custom and a live workout to
    /// the summary, downloads one; an expired user is refused a locked video.
    /// </summary>
    [Collection("Host")]
    public sealed class WorkoutsScreenTests : IDisposable
    {
        private const string Password = "secret-1";
        private readonly HostApp app;
        /// <summary>
        /// Assigned by OpenWorkouts and used by every later tap, type and screen read.
        /// </summary>
        private Device device;

        public WorkoutsScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>
        /// xUnit disposes each test's instance after it runs, so a test that fails while offline
        /// does not leave the next one offline.
        /// </summary>
        public void Dispose() => Connectivity.SetNetworkAccess(NetworkAccess.Internet);

        /// <summary>
        /// Resolved from the container at each use, so it always reads the database registered for
        /// the app the host is running.
        /// </summary>
        private IDatabaseService Db => Mvx.IoCProvider.Resolve<IDatabaseService>();

        /// <summary>A new install; a Subscriber (or a role the back end then gives them) logs in and opens the workouts from the side menu.</summary>
        private async Task<ServerData.User> OpenWorkouts(string email, string role = "Subscriber")
        {
            // The role is written on the server user before the log-in, so Trial and Expired users
            // reach the list with that role.
            var user = await app.LogInSubscriberAsync(email, Password, user => user.RoleType = role);
            device = app.Device;
            // Side-menu entry 2 opens the workouts, and the Strength header confirms the list has
            // loaded.
            device.Tap("llSideMenu 2");
            app.Loaded("txtTagName TextView \"Strength\"");
            return user;
        }

        /// <summary>Taps a workout on the list: its detail, which the app shows once loaded (from Task.Run).</summary>
        private void OpenWorkout(string title)
        {
            device.Tap(title);
            app.Loaded("== VideosDetailView");
        }

        /// <summary>
        /// Takes every line containing txtTagName and keeps the text between its first pair of
        /// quotes. The result is the group headers in screen order.
        /// </summary>
        private static string[] Groups(string screen) =>
            screen.Split('\n').Where(l => l.Contains("txtTagName")).Select(l => l.Split('"')[1]).ToArray();

        /// <summary>Plays the open workout to its end (the time bar dragged to the end), rates it and waits for the summary: the player's screen.</summary>
        private string PlayRateAndSummarize(int rating)
        {
            device.Tap("btnPlay");
            var playing = app.Wait("== VideoPlayer");
            // The typed value drags the time bar to the video's end, which finishes the video and
            // brings up the rating screen.
            device.Type("exo_progress", "100000");
            app.Wait("== RateWorkoutView");
            device.Tap("btnRating" + rating);
            // The trailing newline makes the match end right after the label, so only the
            // summary's Complete button matches.
            app.Wait("btnComplete Button \"Complete\"\n");
            return playing;
        }

        [Fact]
        public async Task A_subscriber_lists_the_workouts_by_tag_filters_them_by_difficulty_and_searches()
        {
            await OpenWorkouts("workouts-browse@example.com");

            var all = device.Screen();
            // The first tap on yellowDiamond filters to intermediate workouts, leaving only the
            // Strength group. The second tap clears the filter and Yoga returns.
            device.Tap("yellowDiamond");
            var intermediate = app.Loaded("txtVideoTitle TextView \"Power Strength\"");
            device.Tap("yellowDiamond");
            app.Loaded("txtTagName TextView \"Yoga\"");
            device.Tap("btnSearch");
            device.Type("srchText", "cardio");
            device.Enter("srchText");
            var found = app.Loaded("\"Search Results\"");
            device.Tap("btnClearText");

            Assert.Equal(new[] { "Recently Added", "Strength", "Cardio", "Yoga" }, Groups(all));
            Assert.Contains("txtVideoTitle TextView \"Core Burn\"", all);
            Assert.Equal(new[] { "Strength" }, Groups(intermediate));
            Assert.DoesNotContain("Core Burn", intermediate);
            Assert.Equal("Search Results", Groups(found)[0]);
            // Only the text after the first header belongs to the search group, so the match must
            // be inside the results.
            Assert.Contains("txtVideoTitle TextView \"Extreme Circuit\"", found.Split("txtTagName")[1]);
            // Clearing the search text removes the Search Results group.
            app.Wait("Search Results", false);
        }

        [Fact]
        public async Task A_favourite_ticked_on_the_detail_is_kept_and_listed_first()
        {
            var user = await OpenWorkouts("workouts-favourite@example.com");

            OpenWorkout("Core Burn");
            device.Tap("chkFavorite");
            // The favourite is saved in the background, so the server is polled for up to 15 s
            // until video 104 is marked.
            Assert.True(SpinWait.SpinUntil(() => app.Server.Data.Workouts.IsFavorite(user.Id, 104), TimeSpan.FromSeconds(15)));
            device.Back();

            // Back on the list, the Favorites group comes first.
            Assert.Equal("Favorites", Groups(app.Wait("\"Favorites\""))[0]);
        }

        [Fact]
        public async Task Categories_moved_and_saved_reorder_the_list_leaving_unsaved_asks_and_reset_restores_them()
        {
            var user = await OpenWorkouts("workouts-categories@example.com");

            device.Tap("btnEdit");
            app.Loaded("CategoryName TextView \"STRENGTH\"");
            // Dragging row 0 onto row 1 swaps Strength and Cardio. Cancel then asks about unsaved
            // changes, and No keeps the edit open.
            device.Drag("workoutList", 0, 1);
            device.Tap("btnCancel");
            var unsaved = device.Screen();
            device.Tap("No");
            // A save that fails (here offline) is shown, and the next tap saves.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            device.Tap("btnSave");
            var failed = app.Wait("The categories could not be saved.");
            device.Tap("Ok");
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            device.Tap("btnSave");
            // The list reloads behind the loading dialog once the category screen has closed.
            app.Wait("== WorkoutsView");
            // Taken once the reload's loading dialog has gone: Recently Added stays first,
            // followed by Cardio and then Strength.
            var moved = app.Wait("tv_loading", false);
            device.Tap("btnEdit");
            app.Loaded("CategoryName TextView \"STRENGTH\"");
            // Reset restores the default order, and Save confirms it.
            device.Tap("btnReset");
            device.Tap("Save");
            app.Wait("== WorkoutsView");
            var reset = app.Wait("tv_loading", false);

            Assert.Contains("You have unsaved changes. Are you sure you want to exit?", unsaved);
            Assert.StartsWith("== PopupCategoryView", failed);
            Assert.Equal(new[] { "Recently Added", "Cardio", "Strength", "Yoga" }, Groups(moved));
            Assert.Equal(new[] { "Recently Added", "Strength", "Cardio", "Yoga" }, Groups(reset));
            // The reset reached the server: Strength again has the lowest ordinal among the user's
            // tags.
            Assert.Equal("Strength", app.Server.Data.Workouts.TagsFor(user.Id).OrderBy(t => t.Ordinal).First().Name);
        }

        [Fact]
        public async Task A_workout_played_to_the_end_is_rated_summarised_and_logged_with_its_points()
        {
            var user = await OpenWorkouts("workouts-workout@example.com");

            OpenWorkout("Core Burn");
            device.Tap("btnPlay");
            var playing = app.Wait("== VideoPlayer");
            // Read while the video plays. Starting video 104 stores one resume record, and
            // completing the workout removes it.
            var resume = Db.GetItems<UnfinishedWorkout>();
            device.Type("exo_progress", "100000");
            app.Wait("== RateWorkoutView");
            device.Tap("btnRating4");
            var summary = app.Wait("btnComplete Button \"Complete\"\n");
            device.Tap("btnComplete");
            app.Wait("== PrizeWheelView");
            device.Tap("btnSkipPrizewheel");

            // The video is 25:00, or 1500 seconds, which is the logged duration; the workout earns
            // 50 points.
            Assert.Contains("exo_position TextView \"00:00 / 25:00\"", playing);
            Assert.Equal(104, Assert.Single(resume).VideoId);
            Assert.Contains("txtWorkoutName EditText \"Core Burn\"", summary);
            Assert.Contains("txtTotalTime TextView \"00:25:00\"", summary);
            Assert.Contains("txtPoints TextView \"50\"", summary);
            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(user.Id));
            Assert.Equal((104, 4, 1500, 50), (log.VideoId, log.Rating, log.Duration, log.Points));
            Assert.Empty(Db.GetItems<UnfinishedWorkout>());
            // The resume record and the local workout cache are both empty once the log has
            // reached the server.
            Assert.Empty(Db.GetItems<WorkoutsCache>());
            Assert.StartsWith("== WorkoutsView", app.Wait("== WorkoutsView"));
        }

        [Fact]
        public async Task A_workout_completed_offline_is_kept_on_the_device_for_a_later_sync()
        {
            var user = await OpenWorkouts("workouts-offline@example.com");

            OpenWorkout("Morning Flow");
            PlayRateAndSummarize(5);
            // Completing offline keeps the log in the local cache (video 101) and shows the sync
            // error in a dialog, and nothing reaches the server.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            device.Tap("btnComplete");

            Assert.Contains("-- dialog", app.Wait(device.TopActivity.GetString(FenveTro.Android.Resource.String.workout_sync_error)));
            Assert.Equal(101, Assert.Single(Db.GetItems<WorkoutsCache>()).VideoId);
            Assert.Empty(app.Server.Data.Workouts.LogsOf(user.Id));
        }

        [Fact]
        public async Task A_downloaded_workout_is_stored_on_the_device_and_listed_when_offline()
        {
            await OpenWorkouts("workouts-download@example.com");

            OpenWorkout("Core Burn");
            // A download that fails (here offline) stores nothing.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            device.Tap("ibDownload");
            app.Wait("pgbDownloadCompletionPercentage", false);
            Assert.Empty(Db.GetItems<DownloadedContent>());
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            device.Back();
            OpenWorkout("Core Burn");
            device.Tap("ibDownload");
            // The download button switching to the delete image marks a finished download.
            var downloaded = app.Wait("ibDownload ImageButton image ic_delete_primary");
            device.Back();
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            // Offline, the list shows only the Downloaded group, and category editing is disabled.
            device.Tap("llSideMenu 2");
            var offline = app.Wait("txtTagName TextView \"Downloaded\"");

            var content = Assert.Single(Db.GetItems<DownloadedContent>());
            Assert.Equal(104, content.RemoteId);
            // The stored file name is relative to the downloaded-content base path, and the file
            // must exist there.
            Assert.True(File.Exists(Path.Combine(SessionContext.DownloadedContentBasePath, content.MobileVideoUrl)));
            Assert.Equal(new[] { "Downloaded" }, Groups(offline));
            Assert.Contains("txtVideoTitle TextView \"Core Burn\"", offline);
            Assert.Contains("btnEdit Button \"Edit categories\" (disabled)", offline);
        }

        [Fact]
        public async Task A_downloaded_workout_plays_offline_and_its_completion_is_sent_once_online()
        {
            var user = await OpenWorkouts("workouts-offline-play@example.com");
            OpenWorkout("Core Burn");
            device.Tap("ibDownload");
            app.Wait("ibDownload ImageButton image ic_delete_primary");
            device.Back();
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            device.Tap("llSideMenu 2");
            app.Wait("txtTagName TextView \"Downloaded\"");

            OpenWorkout("Core Burn");
            var playing = PlayRateAndSummarize(4);
            device.Tap("btnComplete");
            // The offline completion fails to sync and keeps the log in the cache, which is read
            // before going back online.
            app.Wait(device.TopActivity.GetString(FenveTro.Android.Resource.String.workout_sync_error));
            var kept = Db.GetItems<WorkoutsCache>();
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            device.Tap("OK");
            // After going online and tapping OK, the kept log is sent. The server is polled every
            // 100 ms for up to about 10 s.
            for (int i = 0; i < 100 && app.Server.Data.Workouts.LogsOf(user.Id).Count == 0; i++)
                Thread.Sleep(100);

            var file = Path.Combine(SessionContext.DownloadedContentBasePath, Assert.Single(Db.GetItems<DownloadedContent>()).MobileVideoUrl);
            // The player must play the downloaded file's path, not a network address.
            Assert.Contains("playerView PlayerView playing " + file, playing);
            Assert.Equal(104, Assert.Single(kept).VideoId);
            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(user.Id));
            Assert.Equal((104, 4), (log.VideoId, log.Rating));
        }

        [Fact]
        public async Task An_expired_user_is_refused_a_locked_video_with_the_upgrade_dialog()
        {
            await OpenWorkouts("workouts-expired@example.com", "Expired");

            OpenWorkout("Power Strength");
            // Play on a locked video for an expired user opens the upgrade dialog instead of the
            // player.
            device.Tap("btnPlay");
            var detail = device.Screen();
            device.Tap("Not now");
            device.Back();

            // The detail in front tells why; the workouts screen behind it shows no second prompt.
            Assert.StartsWith("== VideosDetailView", detail);
            Assert.Contains("Update your expired subscription to see this workout.", detail);
            Assert.Contains("buttons: [Upgrade] [Not now]", detail);
            var screen = device.Screen();
            Assert.StartsWith("== WorkoutsView", screen);
            Assert.DoesNotContain("-- dialog", screen);
            // No resume record is stored, since the video never started.
            Assert.Empty(Db.GetItems<UnfinishedWorkout>());
        }

        [Fact]
        public async Task A_trial_user_sees_each_workouts_difficulty_and_a_lock_on_those_it_may_not_watch()
        {
            await OpenWorkouts("workouts-locks@example.com", "Trial");
            var list = device.Screen();
            // A row's text runs from the title's line up to the next '['. Row reads that span, so
            // each check stays inside one workout.
            string Row(string title) => list.Split("txtVideoTitle TextView \"" + title + "\"")[1].Split('[')[0];

            OpenWorkout("Power Strength");
            var detail = device.Screen();

            Assert.Contains("imgDifficulty ImageView image advanced_intermediate\n", Row("Power Strength"));
            Assert.Contains("imgLock ImageView image locked_image", Row("Power Strength"));
            Assert.Contains("imgDifficulty ImageView image btn_intermediate\n", Row("Core Burn"));
            Assert.DoesNotContain("imgLock", Row("Core Burn"));
            // The detail shows the difficulty with its own image and offers no add-to-program
            // button to the trial user.
            Assert.Contains("imgDifficulty ImageView image Three", detail);
            Assert.DoesNotContain("btnAddToMyProgram", detail);
        }

        [Fact]
        public async Task A_custom_workout_without_a_monitor_counts_time_and_is_logged()
        {
            var user = await OpenWorkouts("workouts-custom@example.com");

            device.Tap("btnCustomWorkout");
            var detail = app.Loaded("== CustomVideoDetailView");
            device.Tap("btnStartSession");
            // The timer must reach 2 s before the session is completed, so the logged duration is
            // at least 2.
            app.Wait("tvTimer TextView \"00:00:02\"");
            device.Tap("button_complete");
            device.Tap("buttonYes");
            device.Tap("btnRating5");
            var summary = app.Wait("btnComplete Button \"Complete\"\n");
            device.Tap("btnComplete");
            app.Wait("== PrizeWheelView");

            Assert.Contains("lvDevice RecyclerView 0 rows", detail);
            Assert.Contains("txtPoints TextView \"25\"", summary);
            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(user.Id));
            // A custom workout is logged under a fixed name with no video id and earns 25 points,
            // against 50 for the video workout.
            Assert.Equal(("CUSTOM WORKOUT", null, 5, 25), (log.Name, log.VideoId, log.Rating, log.Points));
            Assert.True(log.Duration >= 2);
        }

        [Fact]
        public async Task A_live_class_joined_from_its_detail_is_logged_as_live()
        {
            var user = await OpenWorkouts("workouts-live@example.com");

            // The dashboard's next-live tile opens the class.
            device.Tap("llSideMenu 0");
            device.Tap("ibShowLiveDetails");
            var detail = app.Wait("== LiveWorkoutDetailView");
            device.Tap("btnJoin");
            app.Loaded("== LiveWorkoutSessionView");
            device.Tap("btnPlay");
            // Lets the class play for about 1.5 s before it is completed.
            Thread.Sleep(1500);
            device.Tap("btnComplete");
            device.Tap("btnYes");
            device.Tap("btnRating3");
            app.Wait("btnComplete Button \"Complete\"\n");
            device.Tap("btnComplete");
            app.Wait("== PrizeWheelView");

            Assert.Contains("txtTitle TextView \"Live HIIT\"", detail);
            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(user.Id));
            Assert.True(log.IsLiveWorkout);
            Assert.Equal(("Live HIIT", 3), (log.Name, log.Rating));
        }

        [Fact]
        public async Task Leaving_a_live_class_returns_to_the_dashboard_with_nothing_to_resume()
        {
            await OpenWorkouts("workouts-live-exit@example.com");
            device.Tap("llSideMenu 0");
            device.Tap("ibShowLiveDetails");
            app.Wait("== LiveWorkoutDetailView");
            device.Tap("btnJoin");
            app.Loaded("== LiveWorkoutSessionView");
            device.Tap("btnPlay");
            // Play is tapped a second time before Exit, and leaving confirmed with Yes returns to
            // the dashboard.
            device.Tap("btnPlay");
            device.Tap("btnExit");
            device.Tap("Yes");
            var screen = app.Wait("== DashboardView");

            // The dashboard must offer nothing to resume and show no error.
            Assert.DoesNotContain("resume it?", screen);
            Assert.DoesNotContain("error:", screen);
        }
    }
}
