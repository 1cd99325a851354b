/*
 * Exercises the TV show, user guide, inbox, download and points-hub view models end to end against
 * the server that TestApp runs, building each view model through the MvvmCross container. Each
 * test instance sets up its own recording presenter, a fresh temporary downloads folder set as
 * SessionContext.DownloadedContentBasePath, and an AlertMessage subscription, so tests can assert
 * on navigation and refusals. Dispose restores internet access, ends the subscription, disposes
 * the app and deletes the folder. The helpers chain together: Shows loads the list, Show finds a
 * video in it, Open runs the list's tap command and waits for the presenter through Shown, and
 * Download fetches files into the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>TV shows and weekly guides, the user guide, the inbox, downloads and the points hub against the stand-in back end.</summary>
    public sealed class TvTests : IDisposable
    {
        /// <summary>
        /// Supplies the signed-up user, the server (Server) and the local database (Db). xUnit
        /// builds a new class instance per test, so nothing in these fields is shared between
        /// tests.
        /// </summary>
        private readonly TestApp app = new TestApp();
        private readonly Presenter presenter = new Presenter();
        /// <summary>
        /// A unique folder per instance, so tests cannot see each other's files. Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string downloads = Path.Combine(Path.GetTempPath(), "fenvetro-files-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects every AlertMessage published while the subscription lives. Tests count refusals
        /// with it; for example, a trial user's tap on a locked show adds one whose UserRoleType is
        /// "Trial".
        /// </summary>
        private readonly List<AlertMessage> alerts = new List<AlertMessage>();
        /// <summary>
        /// Holding the token keeps the messenger subscription alive until Dispose releases it.
        /// </summary>
        private readonly MvxSubscriptionToken alertToken;

        public TvTests()
        {
            // Puts the recording presenter in the container, so navigation started by the commands
            // under test ends up in presenter.Shown instead of on a screen.
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            // The folder must exist before the session points at it. Downloaded file names are
            // then resolved against it: the offline test stores "v.mp4" and reads back the path
            // joined to this folder.
            Directory.CreateDirectory(downloads);
            SessionContext.DownloadedContentBasePath = downloads;
            alertToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<AlertMessage>(alerts.Add);
        }

        public void Dispose()
        {
            // Offline tests switch network access to None. Resetting it here means the next test
            // starts online even if an assertion failed partway through.
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            alertToken.Dispose();
            app.Dispose();
            // Recursive delete, because the folder holds downloaded media and the test's cache.sql
            // file.
            Directory.Delete(downloads, true);
        }

        /// <summary>
        /// Builds a new instance each time, with its constructor dependencies resolved from the
        /// container.
        /// </summary>
        private static T New<T>() where T : class => Mvx.IoCProvider.IoCConstruct<T>();

        /// <summary>
        /// Loads the list synchronously through GetVideos and fails the test at once if the load
        /// flagged an exception.
        /// </summary>
        private static PriverenViewModel Shows()
        {
            var shows = New<PriverenViewModel>();
            shows.GetVideos();
            Assert.False(shows.HasException);
            return shows;
        }

        /// <summary>
        /// Looks across every category. First throws when the id is not listed, for example 203 for
        /// a trial user.
        /// </summary>
        private static VideoResult Show(PriverenViewModel shows, int id) => shows.PriveRen.CategorizedVideos.SelectMany(c => c.Videos).First(v => v.Id == id);

        /// <summary>Opens the show's detail through the list, as the screen's item tap does.</summary>
        private PriverenDetailsViewModel Open(PriverenViewModel shows, int id)
        {
            // The command does not await navigation, so the detail is taken once one more view
            // model than before has been shown.
            shows.ShowPriveRenDetail.Execute(Show(shows, id));
            var details = Assert.IsType<PriverenDetailsViewModel>(Shown(presenter.Shown.Count + 1));
            Assert.False(details.HasException);
            return details;
        }

        /// <summary>The last view model shown, once navigation (which the commands do not await) has shown the count-th.</summary>
        private IMvxViewModel Shown(int count)
        {
            // Polls for up to ten seconds. Last is the view model shown most recently.
            Assert.True(SpinWait.SpinUntil(() => presenter.Shown.Count >= count, TimeSpan.FromSeconds(10)));
            return presenter.Shown.Last();
        }

        /// <summary>Fetches a file into the downloads folder as DownloadSupport.DownloadContent does; returns its path.</summary>
        private async Task<string> Download(string url)
        {
            // Keeps only the extension of the URL path. For example,
            // ".../tv-behind-the-studio.mp4" becomes "<guid>.mp4", and AbsolutePath leaves out any
            // query string.
            var file = Path.Combine(downloads, Guid.NewGuid() + Path.GetExtension(new Uri(url).AbsolutePath));
            using (var client = new ServicesClient(null))
            using (var response = await client.Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                // Any status outside the success range throws here, failing the test.
                response.EnsureSuccessStatusCode();
                // Requires a positive Content-Length header, so an empty body, or one sent without
                // a length, fails the test.
                Assert.True(response.Content.Headers.ContentLength > 0);
                // ResponseHeadersRead returns once the headers arrive. The body is then read here
                // in full before it is written to disk.
                await File.WriteAllBytesAsync(file, await response.Content.ReadAsByteArrayAsync());
            }
            return file;
        }

        [Fact]
        public async Task A_subscriber_lists_tv_shows_and_opens_one()
        {
            await app.SignUpSubscriberAsync();
            var shows = Shows();

            // The categories come back in server order. "Weekly Guides" is the workouts' guide
            // category, checked in the next test.
            Assert.Equal(new[] { "Motivation", "Studio News", "Weekly Guides" }, shows.PriveRen.CategorizedVideos.Select(c => c.Tag.Name));
            // 203 is the members-only show that the trial test expects to be missing.
            Assert.Equal(new[] { 201, 203 }, shows.PriveRen.CategorizedVideos[0].Videos.Select(v => v.Id));
            // Every video keeps a reference back to the list view model that loaded it.
            Assert.All(shows.PriveRen.CategorizedVideos.SelectMany(c => c.Videos), v => Assert.Same(shows, v.PriveRenVM));

            var details = Open(shows, 202);

            // 202 is a normal show, not a weekly guide, so IsWeeklyGuide stays false.
            Assert.Equal((202, "Behind the Studio", false), (details.TvDetails.Id, details.TvDetails.Title, details.TvDetails.IsWeeklyGuide));
            Assert.EndsWith("/media/videos/tv-behind-the-studio.mp4", details.TvDetails.DownloadUrl);
            // A subscriber may play the show. The empty alerts list confirms that no upgrade
            // prompt was raised.
            Assert.True(details.Watch());
            Assert.Empty(alerts);
        }

        [Fact]
        public async Task The_workouts_weekly_guides_are_listed_and_open_as_guides_and_search_finds_them()
        {
            await app.SignUpSubscriberAsync();
            var shows = Shows();

            // The guide ids 8 and 9 belong to the workouts catalogue, not to the TV shows.
            Assert.Equal(new[] { 8, 9 }, shows.PriveRen.CategorizedVideos.Single(c => c.Tag.Name == "Weekly Guides").Videos.Select(v => v.Id));
            // WorkoutsViewModel opens a guide by id without loading a list first. Because it is
            // the first navigation of the test, the detail is taken as the first view model shown.
            New<WorkoutsViewModel>().ShowWeeklyGuideVideo(9);
            var guide = Assert.IsType<PriverenDetailsViewModel>(Shown(1));
            Assert.Equal((9, true, true), (guide.TvDetails.Id, guide.IsWeeklyGuide, guide.TvDetails.IsWeeklyGuide));

            // A match is placed first as its own category, with tag id -4.
            shows.Search("guide");
            Assert.Equal(new[] { 8, 9 }, shows.SearchWorkouts.Select(v => v.Id));
            Assert.Equal(-4, shows.PriveRen.CategorizedVideos[0].Tag.Id);

            // With no match, the search category is removed instead of being left empty.
            shows.Search("nothing like this");
            Assert.Empty(shows.SearchWorkouts);
            Assert.DoesNotContain(shows.PriveRen.CategorizedVideos, c => c.Tag.Id == -4);
        }

        [Fact]
        public async Task A_trial_user_does_not_see_members_shows_and_is_refused_a_locked_one()
        {
            await app.SignUpAsync();
            var shows = Shows();
            Assert.DoesNotContain(shows.PriveRen.CategorizedVideos.SelectMany(c => c.Videos), v => v.Id == 203);

            // 202 is listed for a trial user but locked. The tap publishes a "Trial" alert and
            // navigates nowhere.
            shows.ShowPriveRenDetail.Execute(Show(shows, 202));
            Assert.Equal("Trial", alerts.Single().UserRoleType);
            Assert.Empty(presenter.Shown);

            // A link opens the detail by id; the detail refuses to play it.
            shows.VideoID = 202;
            // With a null parameter the command falls back to VideoID, so the detail opens even
            // though the show is locked.
            shows.ShowPriveRenDetail.Execute(null);
            var details = Assert.IsType<PriverenDetailsViewModel>(Shown(1));
            // The locked detail gets an empty download URL. Watch refuses and publishes the second
            // alert.
            Assert.Equal(string.Empty, details.TvDetails.DownloadUrl);
            Assert.False(details.Watch());
            Assert.Equal(2, alerts.Count);
        }

        [Fact]
        public async Task The_user_guide_page_loads_and_a_signed_out_user_gets_an_error()
        {
            var guide = New<GuideViewModel>();
            // Before anyone signs in, GetGuide returns null and sets HasException instead of
            // throwing.
            Assert.Null(await guide.GetGuide());
            Assert.True(guide.HasException);

            await app.SignUpSubscriberAsync();
            var model = await guide.GetGuide();

            Assert.False(guide.HasException);
            // The guide URL is the server's base URL with "guide" appended.
            Assert.Equal(app.Server.Url + "guide", model.GuideUrl);
            Assert.True(guide.ReceivedBytes > 0);
            // A plain HttpClient confirms that the URL serves the guide page on its own.
            using var http = new HttpClient();
            Assert.Contains("User guide", await http.GetStringAsync(model.GuideUrl));
        }

        [Fact]
        public async Task A_user_reads_and_deletes_the_welcome_video_message()
        {
            await app.SignUpSubscriberAsync();
            var unread = new List<int>();
            // Records every unread count the inbox publishes; the last entry is the current one.
            using var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<NewMessageCountMessage>(m => unread.Add(m.MessageCount));
            var inbox = New<MessagesViewModel>();
            await inbox.GetMessages();

            // Single fails if anything besides the welcome message is in the inbox.
            var welcome = inbox.Messages.AllMessages.Single();
            Assert.Equal(("Welcome to the studio", false, 1), (welcome.Subject, welcome.IsRead, inbox.Count));
            Assert.Equal(1, unread.Last());
            // Checks that the message's video URL serves a non-empty file.
            await Download(welcome.MobileVideoUrl);

            // Selecting the message marks it read on the server and publishes an unread count of
            // 0.
            await inbox.SelectMessage(welcome);
            Assert.Same(welcome, inbox.SelectedMessage);
            Assert.True(app.Server.Data.Tv.MessagesOf(SecurityContext.UserId).Single().IsRead);
            Assert.Equal(0, unread.Last());

            // The first delete removes the selected message and clears both the count and the
            // selection. With nothing selected, the second delete returns false.
            Assert.True(await inbox.DoDeleteAsync());
            Assert.Equal((0, (MessageModel)null), (inbox.Count, inbox.SelectedMessage));
            Assert.Empty(app.Server.Data.Tv.MessagesOf(SecurityContext.UserId));
            Assert.False(await inbox.DoDeleteAsync());

            // Reloading from the server confirms that the delete was not only local.
            await inbox.GetMessages();
            Assert.Empty(inbox.Messages.AllMessages);
        }

        [Fact]
        public async Task A_downloaded_show_is_listed_counted_and_cleared()
        {
            await app.SignUpSubscriberAsync();
            var details = Open(Shows(), 201);
            var video = await Download(details.TvDetails.DownloadUrl);
            var image = await Download(details.TvDetails.ImageUrl);
            var preview = await Download(details.TvDetails.DownloadPreviewUrl);
            // Records the show as downloaded, with the paths of its three local files.
            details.TvDetails.StoreInternally(preview, video, image, false);
            // A file that is not part of any download; ClearDownloads must leave it in place.
            File.WriteAllText(Path.Combine(downloads, "cache.sql"), "kept");

            var settings = New<SettingsViewModel>();
            settings.LoadDownloads();
            Assert.Equal(201, settings.Downloads.Single().RemoteId);
            // The assertion expects the three downloaded files to be the same size, so current
            // usage equals three times the video's length.
            Assert.Equal(new FileInfo(video).Length * 3, settings.CurrentUsage);
            Assert.True(settings.Limit > 0);
            // A new list load puts the downloaded show first, in a "Downloaded" category that uses
            // the local image path.
            var downloaded = Shows().PriveRen.CategorizedVideos[0];
            Assert.Equal(("Downloaded", 201, image), (downloaded.Tag.Name, downloaded.Videos.Single().Id, downloaded.Videos.Single().ImageUrl));

            settings.ClearDownloads();

            Assert.Empty(settings.Downloads);
            Assert.Equal(0, settings.CurrentUsage);
            // Only the unrelated file survives the clear.
            Assert.Equal(new[] { "cache.sql" }, Directory.GetFiles(downloads).Select(Path.GetFileName));
            // Tag id -1 is the Downloaded category, which disappears once nothing is downloaded.
            Assert.DoesNotContain(Shows().PriveRen.CategorizedVideos, c => c.Tag.Id == -1);
        }

        [Fact]
        public async Task Offline_a_downloaded_show_opens_from_its_files()
        {
            await app.SignUpSubscriberAsync();
            var details = Open(Shows(), 201);
            // Only bare file names are stored here. No files are written, because the offline load
            // only resolves the paths.
            details.TvDetails.StoreInternally("p.mp4", "v.mp4", "i.jpg", false);

            Connectivity.SetNetworkAccess(NetworkAccess.None);
            details.GetTvDetails();

            Assert.False(details.HasException);
            // With no network, the details come from the stored download, and the file name is
            // joined to the downloads folder.
            Assert.Equal(Path.Combine(downloads, "v.mp4"), details.TvDetails.MobileVideoUrl);
            Assert.True(details.TvDetails.IsDownloaded);

            // Show 202 was never downloaded, so an offline load of it sets HasException.
            details.VideoId = 202;
            details.GetTvDetails();
            Assert.True(details.HasException);
        }

        [Fact]
        public async Task A_cached_workout_sent_on_resume_earns_points_that_the_hub_delivers()
        {
            var user = await app.SignUpSubscriberAsync();
            var client = new SignalRClient();
            var received = new TaskCompletionSource<PointsEarnedMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.OnMessageReceived += (_, message) => received.TrySetResult(message);
            // Connecting after sign-up also registers the connection for the user's points.
            Assert.True(await client.Connect());
            Assert.True(SessionContext.IsRegisteredSignalRService);

            // The cache gets two rows: one from an hour ago, and one from 40 days ago that the
            // OldestCacheDate filter must exclude, as Assert.Single below requires.
            var recent = new WorkoutsCache { UserId = user.Id, StartTime = DateTime.Now.AddHours(-1), VideoId = 101, Name = "Morning Flow", Duration = 1200, Rating = 5 };
            app.Db.InsertUpdateItem(recent);
            app.Db.InsertUpdateItem(new WorkoutsCache { UserId = user.Id, StartTime = DateTime.Now.AddDays(-40), VideoId = 101, Duration = 1200 });

            // What BaseOActivity.SynchronizeWorkouts sends on resume.
            var cached = app.Db.GetItems<WorkoutsCache>(x => x.UserId == SecurityContext.UserId && x.StartTime > DateTimeExtensions.OldestCacheDate);
            var result = new BaseViewModel().SynchronizeWorkoutData(Assert.Single(cached));

            // The server logs the cached start time, allowing up to one second of rounding.
            Assert.Equal(recent.StartTime, Assert.Single(app.Server.Data.Workouts.LogsOf(user.Id)).StartTime, TimeSpan.FromSeconds(1));
            // Earning points makes the hub push a message, which is awaited for up to ten seconds.
            var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // The pushed message repeats the sync result: its points as text, and "Workout "
            // followed by the log id.
            Assert.Equal(result.PointsEarned.ToString(), message.PointsValue);
            Assert.Equal("Workout " + result.WorkoutLogId, message.PopupMessage);
        }

        [Fact]
        public async Task A_hub_connection_made_before_the_login_gets_no_points_until_it_connects_again()
        {
            var client = new SignalRClient();
            var received = new List<PointsEarnedMessage>();
            client.OnMessageReceived += (_, message) => received.Add(message);
            // Connecting before login succeeds, but the connection is not registered for points.
            Assert.True(await client.Connect());
            Assert.False(SessionContext.IsRegisteredSignalRService);

            var user = await app.SignUpSubscriberAsync();
            // These points are added before the connection is made again, so they must not be
            // delivered.
            app.Server.Data.Workouts.AddPoints(user.Id, 10, "Before");
            Assert.True(await client.Connect());
            Assert.True(SessionContext.IsRegisteredSignalRService);
            app.Server.Data.Workouts.AddPoints(user.Id, 20, "After");

            // Waits for the first delivery, then waits another 200 ms so that a late "Before"
            // message would arrive and make Single fail.
            Assert.True(SpinWait.SpinUntil(() => received.Count > 0, TimeSpan.FromSeconds(10)));
            Thread.Sleep(200);
            Assert.Equal("After", received.Single().PopupMessage);
        }

        /// <summary>Records what navigation shows.</summary>
        private sealed class Presenter : IMvxViewPresenter
        {
            public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();

            public Task<bool> Show(MvxViewModelRequest request)
            {
                // The cast expects navigation to pass the view model instance itself; any other
                // kind of request throws InvalidCastException.
                Shown.Add(((MvxViewModelInstanceRequest)request).ViewModelInstance);
                return Task.FromResult(true);
            }

            /// <summary>
            /// Closing is not recorded; it always reports success.
            /// </summary>
            public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
        }
    }
}
