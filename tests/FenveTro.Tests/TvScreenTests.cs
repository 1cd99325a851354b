/*
 * These tests drive the app's screens through the host device after a login, reading each screen
 * as a text dump and checking it with string and regex assertions. They also check the fake
 * server's data and the app's local database. Each test first calls LogIn, which can set the
 * back-end role and pass a start link. Open then taps a side-menu row and returns the loaded
 * screen. Tests in the "Host" collection share one HostApp fixture, and xUnit runs them one at a
 * time, so state a test changes, such as network access, must be put back before it ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using MvvmCross;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// TV shows, the user guide, messages, settings and downloads, deep links, points toasts and the resume sync, as a
    /// user does them on the screens (through the host), from the side menu after the login.
    /// </summary>
    [Collection("Host")]
    public sealed class TvScreenTests
    {
        /// <summary>
        /// Side-menu row indexes. Rows 10 and 3 are used as bare numbers below: row 10 brings the
        /// log-out question and row 3 the screen with btnViewMsr.
        /// </summary>
        private const int Guide = 4, Tv = 7, Messages = 8, Settings = 9;
        /// <summary>
        /// The shared host fixture, injected by xUnit for the "Host" collection.
        /// </summary>
        private readonly HostApp app;

        public TvScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>
        /// Read from the host on every access, so it always follows the host's current device.
        /// </summary>
        private AndroidHost.Device Device => app.Device;

        /// <summary>
        /// Resolved from the MvvmCross container on every access, so it returns whatever database
        /// service the running app has registered at that moment.
        /// </summary>
        private IDatabaseService Db => Mvx.IoCProvider.Resolve<IDatabaseService>();

        /// <summary>A new install where a subscriber (of the given role on the back end) has logged in: the dashboard shows.</summary>
        private async Task<int> LogIn(string email, string role = "Subscriber", string link = null)
        {
            // The arrange callback sets the user's RoleType before the login, so "Trial" or
            // "Expired" change what the app allows. The returned Id is used to query the server's
            // per-user data.
            var user = await app.LogInSubscriberAsync(email, arrange: user => user.RoleType = role, link: link);
            return user.Id;
        }

        /// <summary>Taps the side menu's row (the menu of every screen after the login): the screen once loaded (from Task.Run).</summary>
        private string Open(int row)
        {
            // Rows are addressed by the id "llSideMenu" followed by the row number, for example
            // "llSideMenu 7" for the TV list.
            Device.Tap("llSideMenu " + row);
            // Returns the screen that app.Wait gives back for "tv_loading" with false. Callers
            // assert on this text, not on a fresh dump.
            return app.Wait("tv_loading", false);
        }

        /// <summary>Taps a show on the tv list: its details, which the app shows once loaded (from Task.Run).</summary>
        private string OpenShow(string title)
        {
            Device.Tap(title);
            // Waits for the details screen's header, so the returned text is the loaded details
            // screen, not the list.
            return app.Wait("== PriverenDetailsView");
        }

        /// <summary>The screens seen until one shows the text (a toast the points hub brings comes a moment later).</summary>
        private string WaitFor(string text)
        {
            // Each poll appends the whole screen dump rather than keeping only the latest. A toast
            // that appears and then goes between two polls still ends up in the result.
            var seen = new StringBuilder();
            var clock = Stopwatch.StartNew();
            // Stops once the text is in anything seen so far, or after 10 seconds. A timeout does
            // not throw: the caller's Assert.Contains fails on the returned text instead.
            while (!seen.ToString().Contains(text) && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
                seen.Append(Device.Screen());
            }
            return seen.ToString();
        }

        /// <summary>
        /// The workout started an hour ago. VideoId 101 is what the resume-sync test expects to
        /// find in the server's logs.
        /// </summary>
        private static WorkoutsCache Workout(int userId) =>
            new WorkoutsCache { UserId = userId, StartTime = DateTime.Now.AddHours(-1), VideoId = 101, Name = "Morning Flow", Duration = 1200, Rating = 5 };

        [Fact]
        public async Task A_subscriber_lists_tv_shows_and_opens_one()
        {
            await LogIn("tv-shows@example.com");

            var list = Open(Tv);
            var details = OpenShow("BEHIND THE STUDIO");
            // The last assertion reads a fresh screen after this tap, because the video view only
            // shows once Watch has been pressed.
            Device.Tap("btnWatch");

            Assert.StartsWith("== PriverenView", list);
            Assert.Contains("tvCategory TextView \"Weekly Guides\"", list);
            Assert.Contains("tvVideoTitle TextView \"MEMBERS Q AND A\"", list);
            Assert.StartsWith("== PriverenDetailsView", details);
            Assert.Contains("tvTitle TextView \"BEHIND THE STUDIO\"", details);
            // The video URL is the test server's base URL plus the show's media path, so the
            // details stream from the server when online.
            Assert.Contains("videoView VideoView video " + app.Server.Url + "media/videos/tv-behind-the-studio", Device.Screen());
        }

        [Fact]
        public async Task A_trial_user_is_refused_a_locked_show_and_offered_the_upgrade()
        {
            // The "Trial" role makes the list mark locked shows and refuse to open them.
            await LogIn("tv-trial@example.com", "Trial");
            var list = Open(Tv);

            Device.Tap("BEHIND THE STUDIO");

            // Waits for the refusal message. The list stays open, so the screen still starts with
            // the list header.
            var screen = app.Wait("As a trial member you do not have permission to view this content.");
            Assert.DoesNotContain("MEMBERS Q AND A", list);
            // \s+ requires the lock image to come right after this title's row in the dump.
            Assert.Matches("tvVideoTitle TextView \"BEHIND THE STUDIO\"\\s+imgLock ImageView image locked_image", list);
            // A show with no lock after its title stays open to trial users.
            Assert.DoesNotMatch("\"MORNING MOTIVATION\"\\s+imgLock", list);
            Assert.StartsWith("== PriverenView", screen);
            Assert.Contains("As a trial member you do not have permission to view this content.", screen);
        }

        [Fact]
        public async Task Search_lists_the_shows_found_first_and_says_when_none_is()
        {
            await LogIn("tv-search@example.com");
            Open(Tv);

            Device.Tap("btnSearch");
            Device.Type("etSearch", "guide");
            // Enter submits the search. The second search below replaces the text typed in the
            // field.
            Device.Enter("etSearch");
            var found = app.Wait("tvCategory TextView \"Search Results\"");
            Device.Type("etSearch", "nothing like this");
            Device.Enter("etSearch");

            // The results list has 4 rows, and row 0 is the "Search Results" category header, so
            // the found shows come after it.
            Assert.Matches("listView CorrectMvxRecyclerView 4 rows\\s+\\[0\\]\\s+tvCategory TextView \"Search Results\"", found);
            // The wait itself is the check that a search with no match shows "No result".
            app.Wait("tvNoResult TextView \"No result\"");
        }

        [Fact]
        public async Task The_user_guide_opens_in_the_web_view()
        {
            await LogIn("guide@example.com");

            var screen = Open(Guide);

            Assert.StartsWith("== GuideView", screen);
            Assert.Contains("wvGuide WebView loaded " + app.Server.Url + "guide", screen);
        }

        [Fact]
        public async Task A_subscriber_reads_and_deletes_the_welcome_video_message()
        {
            // The user's Id is used to read this user's messages straight from the server data.
            var userId = await LogIn("messages@example.com");
            var inbox = Open(Messages);

            Device.Tap("messages_rvMessageList 0");
            // Captured right after opening the message, together with the server's IsRead flag.
            // This shows that opening a message marks it read on the server.
            var read = Device.Screen();
            var readOnServer = app.Server.Data.Tv.MessagesOf(userId).Single().IsRead;
            Device.Tap("messages_play");
            var video = Device.Screen();
            // Back leaves the video player for the open message, where the delete button is.
            Device.Back();
            Device.Tap("btnDelete");
            Device.Tap("btn_yes");

            var deleted = Device.Screen();
            Assert.Contains("tvMessageSubject TextView \"Welcome to the studio\"", inbox);
            // The inbox shows only the list. The subject field belongs to the opened message.
            Assert.DoesNotContain("messages_subject", inbox);
            Assert.Contains("messages_subject TextView \"Welcome to the studio\"", read);
            Assert.Contains("messages_meditation BindableWebView loaded <p>Welcome! Watch this short video to get started.</p>", read);
            Assert.Contains("messages_play Button \"Play\"", read);
            Assert.True(readOnServer);
            Assert.StartsWith("== VideoPlayer", video);
            Assert.Contains("txtVideoTitle TextView \"Welcome to the studio\"", video);
            Assert.Contains("toast: Message Deleted", deleted);
            Assert.Contains("messages_tvNoMsg TextView \"You have no messages.\"", deleted);
            // Deleting also removes the message on the server, not only from the screen.
            Assert.Empty(app.Server.Data.Tv.MessagesOf(userId));
        }

        [Fact]
        public async Task The_profile_is_loaded_edited_and_saved_and_shows_again_in_the_menu_and_tracker()
        {
            await LogIn("profile@example.com");
            Open(Settings);
            Device.Tap("profileBtn");
            var loaded = Device.Screen();
            Device.Type("etNickname", "Annie");
            Device.Type("etWeight", "140");
            Device.Tap("tvBirthDate");
            // The date is typed in ISO form into the picker, and the profile then shows it as
            // 6/2/1991.
            Device.Type("date", "1991-06-02");
            Device.Tap("OK");
            Device.Tap("btnSave");
            app.Wait("toast: Your profile has been saved.");
            // Row 10 brings the log-out question, which uses the saved nickname. Tapping No stays
            // logged in.
            var logout = Open(10);
            Device.Tap("No");
            Open(Settings);
            Device.Tap("profileBtn");
            var reopened = Device.Screen();
            Open(3);
            Device.Tap("btnViewMsr");
            // The saved weight shows as the start weight in the tracker reached through row 3, so
            // the save reaches that screen too.
            app.Wait("StartWeight TextView \"140\"");

            // The first name, birth date and gender come from the account on the test server.
            Assert.Contains("etFirstName EditText \"Ann\"", loaded);
            Assert.Contains("tvBirthDate TextView \"5/17/1990\"", loaded);
            Assert.Contains("rbFemale RadioButton [x] \"Female\"", loaded);
            Assert.Contains("etNickname EditText \"Annie\"", reopened);
            Assert.Contains("tvBirthDate TextView \"6/2/1991\"", reopened);
            Assert.Contains("Are you sure you want to log out, Annie?", logout);
        }

        [Fact]
        public async Task The_profile_refuses_an_empty_email()
        {
            await LogIn("profile-empty@example.com");
            Open(Settings);
            Device.Tap("profileBtn");
            // Typing an empty string clears the email field before the save.
            Device.Type("etEmail", "");
            Device.Tap("btnSave");

            app.Wait("toast: Please enter a valid e-mail address.");
            // The refused save leaves the account under its old email.
            Assert.NotNull(app.Server.Data.Account.FindUser("profile-empty@example.com"));
        }

        [Fact]
        public async Task A_show_is_downloaded_into_the_app_files_listed_and_cleared_in_the_settings()
        {
            await LogIn("downloads@example.com");
            // Formats the stored limit with the app's own helper, so the expected text matches the
            // settings screen exactly.
            var limit = DownloadHelper.SizeSuffix(Db.GetItem<DownloadLimit>().Limit);
            var before = Open(Settings);
            Open(Tv);
            OpenShow("BEHIND THE STUDIO");
            // The first tap on the download button asks to confirm with the download's size. OK
            // starts it.
            Device.Tap("ibDownload");
            var ask = Device.Screen();
            Device.Tap("OK");
            // The button switches to the delete icon once the file is saved.
            var downloaded = app.Wait("ibDownload ImageButton image ic_delete_primary");
            var row = Assert.Single(Db.GetItems<DownloadedContent>());
            // The size on disk is measured from the path saved in the downloaded row.
            var bytes = new FileInfo(row.VideoUrl).Length;
            Device.Back();
            var list = Open(Tv);
            var settings = Open(Settings);
            Device.Tap("btnClear");
            Device.Tap("Yes");

            Assert.Contains($"txtLimit TextView \"0.0 bytes / {limit}\"", before);
            Assert.Contains("This download needs 48.0 KB. Download now?", ask);
            Assert.Equal((202, 16384L), (row.RemoteId, bytes));
            // The file sits directly in the activity's files directory, under its own file name.
            Assert.Equal(Path.Combine(Device.TopActivity.FilesDir.AbsolutePath, Path.GetFileName(row.VideoUrl)), row.VideoUrl);
            // The TV list gains a "Downloaded" category, here with one row.
            Assert.Matches("tvCategory TextView \"Downloaded\"\\s+lvVideos CorrectMvxRecyclerView 1 rows\\s+\\[0\\]\\s+tvVideoTitle TextView \"BEHIND THE STUDIO\"", list);
            Assert.Contains("txtCurrentUsage TextView \"48.0 KB\nCURRENT USAGE\"", settings);
            // After Clear and Yes, usage reads "0 MB" on the screen dumped fresh.
            Assert.Contains("txtCurrentUsage TextView \"0 MB\nCURRENT USAGE\"", Device.Screen());
            Assert.Empty(Db.GetItems<DownloadedContent>());
            Assert.False(File.Exists(row.VideoUrl));
            // Clearing removes the videos but keeps the database file in the same directory.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(row.VideoUrl), DatabaseService.DatabaseName)));
            Assert.DoesNotContain("Downloaded", Open(Tv));
        }

        [Fact]
        public async Task Offline_the_tv_screen_lists_the_downloaded_shows_and_plays_them_from_the_app_files()
        {
            await LogIn("offline@example.com");
            Open(Tv);
            OpenShow("BEHIND THE STUDIO");
            Device.Tap("ibDownload");
            Device.Tap("OK");
            app.Wait("ibDownload ImageButton image ic_delete_primary");
            Device.Back();
            var video = Assert.Single(Db.GetItems<DownloadedContent>()).VideoUrl;

            // Turns network access off for the app. The finally block turns it back on, so later
            // tests in the collection are not left offline.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            try
            {
                var list = Open(Tv);
                OpenShow("BEHIND THE STUDIO");
                Device.Tap("btnWatch");

                // Offline, the list has only one row: the "Downloaded" category.
                Assert.Matches("listView CorrectMvxRecyclerView 1 rows\\s+\\[0\\]\\s+tvCategory TextView \"Downloaded\"", list);
                // The player uses the local file path saved at download time instead of the server
                // URL.
                Assert.Contains("videoView VideoView video " + video, Device.Screen());
            }
            finally
            {
                Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            }
        }

        [Fact]
        public async Task A_downloaded_show_is_deleted_from_its_details()
        {
            await LogIn("tv-delete@example.com");
            Open(Tv);
            OpenShow("BEHIND THE STUDIO");
            Device.Tap("ibDownload");
            Device.Tap("OK");
            app.Wait("ibDownload ImageButton image ic_delete_primary");
            var row = Assert.Single(Db.GetItems<DownloadedContent>());

            // On a downloaded show the same button asks to delete it, and Yes confirms.
            Device.Tap("ibDownload");
            Device.Tap("Yes");
            var deleted = Device.Screen();
            Device.Back();

            // The button goes back to the download icon.
            Assert.Contains("ibDownload ImageButton image menu_downloads_on", deleted);
            Assert.Empty(Db.GetItems<DownloadedContent>());
            Assert.False(File.Exists(row.VideoUrl));
            Assert.DoesNotContain("Downloaded", Open(Tv));
        }

        [Fact]
        public async Task A_download_past_the_limit_asks_to_raise_it()
        {
            await LogIn("download-limit@example.com");
            // Keeps the stored row's Id, so the existing limit row is changed to 1024 bytes rather
            // than a second row added.
            Db.InsertUpdateItem(new DownloadLimit { Id = Db.GetItem<DownloadLimit>().Id, Limit = 1024 });
            Open(Tv);
            OpenShow("MORNING MOTIVATION");

            Device.Tap("ibDownload");
            var ask = Device.Screen();
            Device.Tap("Cancel");

            // The show is larger than the 1.0 KB limit, so the app asks to raise the limit.
            Assert.Contains("This exceeds your download limit of 1.0 KB.", ask);
            Assert.Empty(Db.GetItems<DownloadedContent>());
            // Cancel keeps both the limit and the database as they were.
            Assert.Equal(1024, Db.GetItem<DownloadLimit>().Limit);
        }

        [Theory]
        [InlineData("settings", "SettingsView")]
        [InlineData("userguide", "GuideView")]
        [InlineData("priveren", "PriverenView")]
        [InlineData("priveren/x", "PriverenView")]
        [InlineData("workouts", "WorkoutsView")]
        [InlineData("settings/subscription", "SubscriptionView")]
        [InlineData("settings/profile", "ProfileView")]
        public async Task A_link_started_through_the_host_opens_its_section_after_the_login(string path, string screen)
        {
            // The email is built from the path, with slashes turned into dashes, so each case logs
            // in with its own account.
            await LogIn("link-" + path.Replace('/', '-') + "@example.com", link: "fenvetro://fenvetronow/" + path);

            Assert.StartsWith("== " + screen, app.Wait("== " + screen));
            // The pending link content is cleared once the app has handled the link.
            Assert.Null(SessionContext.DeepLinkingMessageContent);
        }

        [Fact]
        public async Task A_link_at_a_start_that_is_still_logged_in_opens_its_section()
        {
            await LogIn("link-restored@example.com");

            // Restarts the app without a new install, so the saved login still holds when the link
            // arrives.
            app.Start(install: false, link: "fenvetro://fenvetronow/userguide");

            app.Wait("== GuideView");
            // Waits for the app to settle and dumps the screen again, so a later navigation that
            // took the guide's place would fail the check.
            app.Settle();
            Assert.StartsWith("== GuideView", Device.Screen());
            Assert.Null(SessionContext.DeepLinkingMessageContent);
        }

        [Theory]
        [InlineData("priveren/201", "MORNING MOTIVATION")]
        [InlineData("workouts/weeklyguide/8", "WEEKLY GUIDE")]
        public async Task A_link_to_a_show_or_weekly_guide_opens_its_details(string path, string title)
        {
            await LogIn("link-" + path.Replace('/', '-') + "@example.com", link: "fenvetro://fenvetronow/" + path);

            var screen = app.Wait("tvTitle TextView \"" + title + "\"");
            Assert.StartsWith("== PriverenDetailsView", screen);
            // Opening a link to a show or guide still leaves the push library started.
            Assert.True(UrbanAirship.Autopilot.TookOff);
        }

        [Fact]
        public async Task Logging_a_workout_brings_a_points_toast()
        {
            var userId = await LogIn("points@example.com");
            Open(Guide);

            // Runs the sync off the test thread on a fresh view model, and takes the points and
            // log id that the toast must show.
            var result = await Task.Run(() => new BaseViewModel().SynchronizeWorkoutData(Workout(userId)));

            // WaitFor is needed because the points hub brings the toast a moment after the sync
            // returns.
            Assert.Contains($"toast: +{result.PointsEarned} POINTS Workout {result.WorkoutLogId}", WaitFor("POINTS"));
        }

        [Fact]
        public async Task A_cached_workout_is_sent_on_resume()
        {
            var userId = await LogIn("sync@example.com");
            // Caches a workout before the guide opens, so the resume sync finds it and sends it.
            Db.InsertUpdateItem(Workout(userId));

            // Joins the loaded screen with the screens seen until the points toast, so both toasts
            // can be checked in one text.
            var screen = Open(Guide) + WaitFor("POINTS");

            Assert.Contains("toast: Saving your recent workouts", screen);
            Assert.Equal(101, Assert.Single(app.Server.Data.Workouts.LogsOf(userId)).VideoId);
            // A workout that was sent is removed from the local cache.
            Assert.Empty(Db.GetItems<WorkoutsCache>());
        }

        [Fact]
        public async Task An_expired_user_gets_the_warning_and_the_cached_workout_stays()
        {
            var userId = await LogIn("sync-expired@example.com", "Expired");
            // An "Expired" user has a cached workout when the guide opens.
            Db.InsertUpdateItem(Workout(userId));

            var screen = Open(Guide);

            // An expired user gets a dialog instead of the saving toast.
            Assert.Contains("-- dialog \"Saving your recent workouts\"", screen);
            Assert.Contains("Your recent workouts stay on this device until your subscription is renewed.", screen);
            Assert.Empty(app.Server.Data.Workouts.LogsOf(userId));
            // The server got no log, and the cached row stays on the device.
            Assert.Single(Db.GetItems<WorkoutsCache>());
        }
    }
}
