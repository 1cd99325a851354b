/*
 * Drives the workout view models end to end: listing, filtering and searching, ETag caching,
 * category order, role locks, playing, rating and summarising, offline logging and later sync,
 * custom and live sessions, and points. Each test instance registers a presenter that queues shown
 * view models in a blocking collection, so a test takes them in order with Next, waiting up to ten
 * seconds for each. The constructor also subscribes to alerts and clears SessionContext's cached
 * and saved workout, which are shared by every test. LogIn picks the user's role before a test
 * loads anything, and Dispose restores internet access and disposes the app.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xunit;
using Defaults = FenveTro.MVVM.Constants.Constants.Defaults;

namespace FenveTro.Tests
{
    /// <summary>Browsing, doing and logging workouts (video, custom, live) against the stand-in back end.</summary>
    public sealed class WorkoutsTests : System.IDisposable
    {
        /// <summary>
        /// Supplies the signed-in user, the server's records (Server.Data) and the local database
        /// (Db) that the assertions read. xUnit builds a new class instance per test.
        /// </summary>
        private readonly TestApp app = new TestApp();
        private readonly Presenter presenter = new Presenter();
        /// <summary>
        /// Collects every AlertMessage published while the subscription lives. Refusal tests count
        /// these and read their UserRoleType.
        /// </summary>
        private readonly List<AlertMessage> alerts = new List<AlertMessage>();
        private readonly MvxSubscriptionToken alertToken;

        public WorkoutsTests()
        {
            // Navigation started by the commands under test lands in this presenter, not on a
            // screen.
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            alertToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<AlertMessage>(alerts.Add);
            // SessionContext is not rebuilt between tests, so a workout left over from an earlier
            // test would break checks such as the locked test's null CachedWorkout.
            SessionContext.CachedWorkout = null;
            SessionContext.SavedWorkout = null;
        }

        public void Dispose()
        {
            alertToken.Dispose();
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            app.Dispose();
        }

        /// <summary>A Subscriber through sign-up and a paid purchase, a Trial through sign-up alone, an Expired as a Trial whose role the back end then changes.</summary>
        private async Task<int> LogIn(string role)
        {
            // Any role other than "Subscriber" starts as a plain sign-up, which gives a Trial
            // user.
            var user = role == "Subscriber" ? await app.SignUpSubscriberAsync() : await app.SignUpAsync();
            if (role == "Expired")
            {
                // Changes the role on the user record returned by sign-up. The assertion below
                // requires the version check call to carry the changed role into
                // SecurityContext.UserRoleType.
                user.RoleType = role;
                new BaseViewModel().GetVersionCheckParams(null, "1.0.0", null);
            }
            // Guards every test that uses LogIn: the session must hold the requested role.
            Assert.Equal(role, SecurityContext.UserRoleType);
            return user.Id;
        }

        /// <summary>
        /// With the default 0, every group is listed, as the first test shows; a DifficultyModality
        /// value keeps only the matching videos.
        /// </summary>
        private static WorkoutsViewModel Workouts(int difficulty = 0)
        {
            var vm = Mvx.IoCProvider.IoCConstruct<WorkoutsViewModel>();
            vm.GetVideos(difficulty);
            Assert.False(vm.HasException);
            return vm;
        }

        private static string[] Groups(WorkoutsViewModel vm) => vm.AllWorkouts.CategorizedVideos.Select(c => c.Tag.Name).ToArray();

        /// <summary>
        /// Single fails if the group is missing or appears twice.
        /// </summary>
        private static int[] Ids(WorkoutsViewModel vm, string group) =>
            vm.AllWorkouts.CategorizedVideos.Single(c => c.Tag.Name == group).Videos.Select(v => v.Id).ToArray();

        private VideosDetailViewModel OpenDetail(WorkoutsViewModel list, int videoId)
        {
            // Taps the video as the list screen would, then waits for the detail view model that
            // the presenter receives.
            list.ShowWorkoutDetail.Execute(list.AllWorkouts.CategorizedVideos.SelectMany(c => c.Videos).First(v => v.Id == videoId));
            return presenter.Next<VideosDetailViewModel>();
        }

        [Fact]
        public async Task A_subscriber_lists_the_workouts_grouped_by_tag_in_order()
        {
            await LogIn("Subscriber");

            var vm = Workouts();

            // "Recently Added" comes before the tag groups.
            Assert.Equal(new[] { "Recently Added", "Strength", "Cardio", "Yoga" }, Groups(vm));
            Assert.Equal(new[] { 101 }, Ids(vm, "Recently Added"));
            Assert.Equal(new[] { 102, 103, 104 }, Ids(vm, "Strength"));
            // 103 is listed under both Strength and Cardio.
            Assert.Equal(new[] { 103, 105 }, Ids(vm, "Cardio"));
            // AllTags also holds Archive, which has no group in the list above.
            Assert.Equal(new[] { "Strength", "Cardio", "Yoga", "Archive" }, vm.AllTags.Select(t => t.Name).ToArray());
        }

        [Fact]
        public async Task The_difficulty_filter_keeps_only_the_groups_with_videos_of_that_difficulty()
        {
            await LogIn("Subscriber");

            var vm = Workouts((int)DifficultyModality.Intermediate);

            // Only 102 is Intermediate, so every other group drops out.
            Assert.Equal(new[] { "Strength" }, Groups(vm));
            Assert.Equal(new[] { 102 }, Ids(vm, "Strength"));
        }

        [Fact]
        public async Task Search_matches_titles_and_tags_and_shows_the_results_first()
        {
            await LogIn("Subscriber");
            var vm = Workouts();

            vm.Search("cardio");

            // Sorted before comparing, because the order of the search results is not asserted.
            Assert.Equal(new[] { 103, 105 }, vm.SearchWorkouts.Select(v => v.Id).OrderBy(i => i).ToArray());
            Assert.Equal("Search Results", Groups(vm)[0]);
            vm.Search("no such workout");
            Assert.Empty(vm.SearchWorkouts);
            // A search with no match removes the results group instead of leaving it empty.
            Assert.DoesNotContain("Search Results", Groups(vm));
        }

        [Fact]
        public async Task A_second_load_with_the_same_ETag_keeps_the_cached_rows_and_a_change_reloads_them()
        {
            await LogIn("Subscriber");
            Workouts();
            // The first load saved the catalogue's ETag and rows; both are kept to compare against
            // the second load.
            var tag = app.Db.GetItem<ETag>().WorkoutTag;
            var rowIds = app.Db.GetItems<WorkoutVideo>().Select(v => v.Id).ToList();

            var cached = Workouts();

            // An unchanged ETag keeps the cached rows as they are, with the same row ids.
            Assert.Equal(rowIds, app.Db.GetItems<WorkoutVideo>().Select(v => v.Id).ToList());
            Assert.Equal(tag, app.Db.GetItem<ETag>().WorkoutTag);
            Assert.Equal(new[] { "Recently Added", "Strength", "Cardio", "Yoga" }, Groups(cached));

            var detail = OpenDetail(cached, 104);
            // Making 104 a favourite changes the server's data and publishes one alert with an
            // empty role type.
            detail.ToggleFavoriteCommand.Execute();
            Assert.True(detail.VideoDetails.IsFavorite);
            Assert.Single(alerts, a => a.UserRoleType == string.Empty);

            var reloaded = Workouts();
            // The favourite changed the server's ETag, so this load replaces the cache and shows a
            // Favorites group first.
            Assert.NotEqual(tag, app.Db.GetItem<ETag>().WorkoutTag);
            Assert.Equal("Favorites", Groups(reloaded)[0]);
            Assert.Equal(new[] { 104 }, Ids(reloaded, "Favorites"));
        }

        [Fact]
        public async Task Reordered_and_switched_categories_are_saved_for_the_user_and_reset_to_the_default()
        {
            await LogIn("Subscriber");
            var list = Workouts();
            // Opens the category editor, which is set up for the workout program's tag order.
            list.EditCategoriesCommand.Execute(null);
            var popup = presenter.Next<PopupCategoryViewModel>();
            Assert.Equal(UserTagOrderFor.WorkoutProgram, popup.UserTagOrderFor);

            // An ordinal of -1 moves Yoga ahead of Strength, and turning Cardio off hides its
            // group.
            popup.Categories.Single(c => c.Name == "Yoga").Ordinal = -1;
            popup.Categories.Single(c => c.Name == "Cardio").IsActive = false;
            await Task.Run(popup.DoSave);

            Assert.False(popup.HasException);
            // "Recently Added" stays first whatever the saved order.
            Assert.Equal(new[] { "Recently Added", "Yoga", "Strength" }, Groups(Workouts()));

            // The reset brings back the server's default order and shows Cardio again.
            await popup.ResetTagOrder((int)UserTagOrderFor.WorkoutProgram);
            Assert.Equal(new[] { "Recently Added", "Strength", "Cardio", "Yoga" }, Groups(Workouts()));
        }

        [Theory]
        [InlineData("Trial")]
        [InlineData("Expired")]
        public async Task A_locked_video_is_refused_with_the_upgrade_prompt(string role)
        {
            await LogIn(role);
            var list = Workouts();

            // 102 is locked for both Trial and Expired users.
            var locked = OpenDetail(list, 102);

            Assert.False(locked.CanWatch);
            // A locked video gets an empty video URL. StartWorkout refuses, publishes one alert
            // carrying the user's role and caches no workout.
            Assert.Empty(locked.VideoDetails.MobileVideoUrl);
            Assert.False(locked.StartWorkout());
            Assert.Equal(role, Assert.Single(alerts).UserRoleType);
            Assert.Null(SessionContext.CachedWorkout);

            // 101 can be played, and starting it adds no further alert.
            var open = OpenDetail(list, 101);
            Assert.True(open.StartWorkout());
            Assert.Single(alerts);
        }

        [Fact]
        public async Task A_played_and_rated_video_is_logged_with_its_points_and_the_prize_wheel_bonus()
        {
            var userId = await LogIn("Subscriber");
            var detail = OpenDetail(Workouts(), 103);
            // Video 103 streams from an HLS playlist, and opening it also sets the session's
            // current details.
            Assert.EndsWith("/media/videos/cardio-blast.m3u8", detail.VideoDetails.MobileVideoUrl);
            Assert.Same(detail.VideoDetails, SessionContext.WorkoutDetails);

            Assert.True(detail.StartWorkout());
            // Starting the workout writes an unfinished-workout record of type NextUp.
            Assert.Equal(WorkoutTypes.NextUp, app.Db.GetItem<UnfinishedWorkout>(u => u.UserId == userId).WorkoutType);
            // 1800 seconds played; the summary formats this as "00:30:00".
            detail.FinishWorkout(1800);
            var rate = presenter.Next<RateWorkoutViewModel>();
            rate.Rating = 4;
            rate.RateWorkout();
            rate.ShowSummaryCommand.Execute();
            var summary = presenter.Next<WorkoutSummaryViewModel>();
            summary.CalculateWorkoutEarnedPoints(SessionContext.CachedWorkout);
            summary.GetSummaryDetails();
            // The completion command runs through Task.Run and is awaited, so the log exists
            // before the assertions read it.
            await Task.Run(() => summary.CompleteWorkoutCommand.Execute(null));

            Assert.False(summary.HasSyncException);
            // Completing the workout deletes the unfinished-workout record.
            Assert.Null(app.Db.GetItem<UnfinishedWorkout>());
            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(userId));
            Assert.Equal((103, 4, 1800, 50), (log.VideoId, log.Rating, log.Duration, log.Points));
            Assert.Equal("00:30:00", summary.SummaryDetails.FormattedTotalTime);
            Assert.Equal(50, summary.SummaryDetails.PointsEarned);
            // No heart rates were recorded, so the time-in-zone figure stays null.
            Assert.Null(summary.SummaryDetails.TimeInZone);
            Assert.True(SessionContext.PrwhCanShowPopup);
            // The points earned become redeemable on the prize wheel, and its popup is allowed.
            Assert.Equal(50, SessionContext.PrwhRedeemablePts);

            // Sending adds the wheel's bonus on top of the 50 points already earned and turns the
            // popup off.
            MessageHelper.SendPrizeWheelPts();
            Assert.Equal(50 + SessionContext.PrwhBonusPts, app.Server.Data.Workouts.TotalPoints(userId));
            Assert.False(SessionContext.PrwhCanShowPopup);
        }

        [Fact]
        public async Task A_workout_logged_offline_is_kept_and_sent_later()
        {
            var userId = await LogIn("Subscriber");
            var detail = OpenDetail(Workouts(), 101);
            detail.StartWorkout();
            detail.FinishWorkout(600);
            presenter.Next<RateWorkoutViewModel>();
            // A fresh summary works from the workout cached in SessionContext, not from the
            // navigation queue.
            var summary = new WorkoutSummaryViewModel();

            // Network access is only off while the command runs. The assertions below need the
            // command to have finished before access is restored.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            summary.CompleteWorkoutCommand.Execute(null);
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);

            Assert.True(summary.HasSyncException);
            // The failed send leaves exactly one workout in the local cache and nothing logged on
            // the server.
            var stored = Assert.Single(app.Db.GetItems<WorkoutsCache>());
            Assert.Empty(app.Server.Data.Workouts.LogsOf(userId));

            // Sending the cached row later logs it on the server and removes it from the cache.
            Assert.NotNull(summary.SynchronizeWorkoutData(stored));
            Assert.Empty(app.Db.GetItems<WorkoutsCache>());
            Assert.Equal(600, Assert.Single(app.Server.Data.Workouts.LogsOf(userId)).Duration);
        }

        [Fact]
        public async Task A_custom_workout_session_saves_its_data_and_logs_it_with_its_heart_rates_and_new_type()
        {
            var userId = await LogIn("Subscriber");
            var detail = Mvx.IoCProvider.IoCConstruct<CustomVideoDetailViewModel>();
            detail.GetWorkoutTypeList();
            // The picker puts "+ ADD NEW TYPE" before the types from the server.
            Assert.Equal(new[] { "+ ADD NEW TYPE", "RUNNING", "CYCLING", "WEIGHTS" }, SessionContext.CachedWorkoutTypes.Select(t => t.Name).ToArray());

            detail.StartSession.Execute();
            var session = presenter.Next<CustomWorkoutSessionViewModel>();
            // Starting a custom session writes an unfinished-workout record of type Custom.
            Assert.Equal(WorkoutTypes.Custom, app.Db.GetItem<UnfinishedWorkout>().WorkoutType);
            session.Duration = 120;
            session.TotalCaloriesBurned = 20.5;
            foreach (var rate in new[] { 100, 130, 140, 170 })
                session.UpdateHeartRate(rate);
            // Saving caches the readings joined by commas, together with the duration.
            session.SaveWorkoutData();
            Assert.Equal(("100,130,140,170", 120), (SessionContext.CachedWorkout.HeartRates, SessionContext.CachedWorkout.Duration));

            // EndWorkoutSession takes the session's totals and both point defaults, with and
            // without a monitor; the command then navigates to the rating step.
            session.EndWorkoutSession(session.HeartRates, session.Duration, session.TotalCaloriesBurned, 1, Defaults.CompleteCustomWRWithoutHRM, Defaults.CompleteCustomWRWithHRM);
            session.EndWorkoutSessionCommand.Execute();
            presenter.Next<RateWorkoutViewModel>();
            // Heart rates were recorded, so the workout does not count as done without a monitor.
            Assert.False(SessionContext.WithoutHRM);
            Assert.Null(app.Db.GetItem<UnfinishedWorkout>());

            var summary = new WorkoutSummaryViewModel();
            // A name the server does not know yet; completing the workout adds it as the
            // upper-case type "ROWING".
            SessionContext.CachedWorkout.Name = "Rowing";
            summary.CompleteWorkoutCommand.Execute(null);
            summary.GetSummaryDetails();

            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(userId));
            // A custom workout has no video id, and it earns 50 points.
            Assert.Equal(("100,130,140,170", 50, (int?)null), (log.HeartRates, log.Points, log.VideoId));
            // The average heart rate is (100+130+140+170)/4 = 540/4 = 135.
            Assert.Equal((int?)135, summary.SummaryDetails.AvgHeartRate);
            // With four readings, each counts for 25 percent: one below the zone, two inside it
            // and one above.
            Assert.Equal(((int?)25, (int?)50, (int?)25), (summary.SummaryDetails.BelowZone, summary.SummaryDetails.TimeInZone, summary.SummaryDetails.AboveZone));
            Assert.Contains(app.Server.Data.Workouts.TypesOf(userId), t => t.Name == "ROWING" && t.TypeId == log.WorkoutTypeId);
        }

        [Fact]
        public async Task Custom_workout_types_can_be_deleted_once()
        {
            var userId = await LogIn("Subscriber");
            var summary = new WorkoutSummaryViewModel();

            // Deleting id 2 removes CYCLING, the second type the server lists.
            summary.DeleteWorkoutType(2);
            Assert.False(summary.HasException);
            Assert.DoesNotContain(app.Server.Data.Workouts.TypesOf(userId), t => t.Name == "CYCLING");

            // The type is already gone, so the second delete sets HasException.
            summary.DeleteWorkoutType(2);
            Assert.True(summary.HasException);
        }

        [Fact]
        public async Task Pairing_a_heart_rate_monitor_earns_points_once()
        {
            var userId = await LogIn("Subscriber");
            var detail = new CustomVideoDetailViewModel();

            // Called twice, but the user's total is checked as 100, as the test name says pairing
            // pays only once.
            detail.EarnPointsForHRMPairing();
            detail.EarnPointsForHRMPairing();

            Assert.True(SecurityContext.PairedHRM);
            Assert.Equal(100, app.Server.Data.Workouts.TotalPoints(userId));
        }

        [Fact]
        public async Task A_live_class_is_joined_and_logged_as_live_and_a_locked_one_is_refused()
        {
            var userId = await LogIn("Trial");
            var locked = Mvx.IoCProvider.IoCConstruct<LiveWorkoutDetailViewModel>();
            // Prepare takes an anonymous object carrying the live workout id, and Initialize is
            // awaited before the session is started.
            locked.Prepare(new { liveWorkoutId = 1 });
            await locked.Initialize();
            // Live workout 1 is locked for a trial user, so starting it only publishes a "Trial"
            // alert.
            locked.StartSession.Execute();
            Assert.Equal("Trial", Assert.Single(alerts).UserRoleType);

            var detail = Mvx.IoCProvider.IoCConstruct<LiveWorkoutDetailViewModel>();
            detail.Prepare(new { liveWorkoutId = 2 });
            await detail.Initialize();
            detail.StartSession.Execute();
            // Live workout 2 is open, so starting it navigates to the session view model and
            // records an unfinished Live workout.
            var session = presenter.Next<LiveWorkoutSessionViewModel>();
            Assert.Equal("Live Yoga", session.LiveWorkoutDetails.Title);
            Assert.EndsWith("/media/live/live-yoga", session.LiveWorkoutDetails.MobileCDNObjectName);
            Assert.Equal(WorkoutTypes.Live, app.Db.GetItem<UnfinishedWorkout>().WorkoutType);

            session.TotalPlayedDuration = 900;
            // No heart rates were recorded, so the workout earns the without-monitor live points.
            session.EndWorkoutSession(session.HeartRates, session.TotalPlayedDuration, 80, (int)WorkoutCategory.Live, Defaults.CompleteLiveWRWithoutHRM, Defaults.CompleteLiveWRWithHRM);
            Assert.Equal(Defaults.CompleteLiveWRWithoutHRM, SessionContext.CachedWorkout.PointsEarned);
            new WorkoutSummaryViewModel().CompleteWorkoutCommand.Execute(null);

            var log = Assert.Single(app.Server.Data.Workouts.LogsOf(userId));
            // The log marks the workout as live and stores the live workout id, 2, as its video
            // id.
            Assert.Equal((true, 2, 50), (log.IsLiveWorkout, log.VideoId.Value, log.Points));
        }

        [Fact]
        public void Loading_the_workouts_without_a_session_is_an_error()
        {
            var vm = Mvx.IoCProvider.IoCConstruct<WorkoutsViewModel>();

            // No one is logged in, so the load fails: the session records status 401 and sets
            // HasExpectationFailed.
            vm.GetVideos(0);

            Assert.True(vm.HasException);
            Assert.Equal(401, SessionContext.StatusCode);
            Assert.True(SessionContext.HasExpectationFailed);
        }

        /// <summary>Records the view models navigation shows, for the test to take in order.</summary>
        private sealed class Presenter : IMvxViewPresenter
        {
            /// <summary>
            /// Show may be called from whatever thread navigation runs on while the test blocks in
            /// Next; the blocking collection supports both.
            /// </summary>
            private readonly BlockingCollection<IMvxViewModel> shown = new BlockingCollection<IMvxViewModel>();

            public Task<bool> Show(MvxViewModelRequest request)
            {
                shown.Add(((MvxViewModelInstanceRequest)request).ViewModelInstance);
                return Task.FromResult(true);
            }

            public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);

            public T Next<T>()
            {
                // Waits up to 10000 ms. Assert.IsType then also fails if the view model shown is
                // of a different type.
                Assert.True(shown.TryTake(out var viewModel, 10000), "nothing was shown");
                return Assert.IsType<T>(viewModel);
            }
        }
    }
}
