using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>The dashboard's tiles, points, prompts and routes against the stand-in back end.</summary>
    public sealed class DashboardTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own app and server
        /// data, released in Dispose.
        /// </summary>
        private readonly TestApp app = new TestApp();
        private readonly Navigator navigator = new Navigator();

        public DashboardTests()
        {
            // View models built with IoCConstruct get this recorder as their navigation service,
            // so commands that navigate can be checked with AssertOpened.
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(navigator);
        }

        public void Dispose()
        {
            // The offline test switches network access off, and Connectivity is static; without
            // this reset, later tests would run offline.
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            app.Dispose();
        }

        /// <summary>A signed-up Subscriber (paid by the test) or Trial, logged in, on the given program from this week (2: "Power Builder", week 1 videos 4, 5, 4).</summary>
        private async Task<ServerData.User> SignUp(bool subscriber, int programId = 2)
        {
            // The subscriber variant also pays for the user. Either way, the user is logged in
            // when this returns.
            var user = subscriber ? await app.SignUpSubscriberAsync() : await app.SignUpAsync();
            // Puts the user on the program from the current week. The default program 2 gives week
            // 1 the videos 4, 5, 4.
            app.Server.Data.Programs.Change(user, programId, true);
            return user;
        }

        /// <summary>The index-th workout (by day) of the week of the user's program; its Id is the app's userProgramVideoId.</summary>
        private ServerData.UserWorkout Entry(ServerData.User user, int week, int index)
        {
            // Sorting by day and then ordinal makes the index stable. For program 2, index 0 and 2
            // are video 4 and index 1 is video 5.
            return app.Server.Data.Programs.ProgramOf(user).Weeks.Single(w => w.Number == week).Workouts.OrderBy(x => x.Day).ThenBy(x => x.Ordinal).ElementAt(index);
        }

        /// <summary>Logs the program workout as the app does (the workout summary's sync), without heart rates: 50 points.</summary>
        private static void Log(ServerData.UserWorkout entry)
        {
            // Goes through the same sync the app uses after a workout, so the server records it
            // against the program entry. The 300 calories show up again in the completion totals.
            var result = new WorkoutSummaryViewModel().SynchronizeWorkoutData(new WorkoutsCache { VideoId = entry.VideoId, UserProgramVideoId = entry.Id, Duration = 1800, CaloriesBurned = 300 });
            Assert.NotNull(result);
        }

        private static async Task<DashboardViewModel> Dashboard()
        {
            // IoCConstruct fills the constructor's dependencies from the container, including the
            // recording Navigator.
            var vm = Mvx.IoCProvider.IoCConstruct<DashboardViewModel>();
            // On failure GetDashboard sets HasException (and ServerError where it applies) rather
            // than throwing; the tests read these flags.
            await vm.GetDashboard();
            return vm;
        }

        private static DashboardTileModel Tile(DashboardViewModel vm, TileNumbers tile)
        {
            // Returns null when the dashboard has no such tile. Several tests use this to show
            // that a tile is left out.
            return vm.DashboardTiles.FirstOrDefault(x => x.Tile == tile);
        }

        [Fact]
        public async Task GetDashboard_fills_a_subscribers_tiles_from_the_program_videos_and_logs()
        {
            var user = await SignUp(true);
            // With the first entry logged, the next-up workout becomes the second entry, video 5.
            Log(Entry(user, 1, 0));
            var second = Entry(user, 1, 1);

            var vm = await Dashboard();

            Assert.False(vm.HasException);
            // Tile ordinal 7 is absent for this subscriber.
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 8 }, vm.TilesOrdinal);
            Assert.Equal("GETTING STARTED", Tile(vm, TileNumbers.GetStarted).GetStarted.FormattedTitle);
            var nextUp = Tile(vm, TileNumbers.NextUpWorkout).ProgramWeek.NextUpWorkout;
            Assert.Equal("STRENGTH CIRCUIT", nextUp.FormattedName);
            Assert.Equal("40 MIN", nextUp.FormattedDuration);
            Assert.True(nextUp.CanWatch);
            Assert.Equal((5, second.Id), (vm.NextUpWorkoutId, vm.UserProgramId));
            var live = Tile(vm, TileNumbers.NextLiveWorkout).LiveWorkout;
            Assert.Equal(live.Id, vm.LiveWorkoutId);
            Assert.Equal(DateTimeKind.Local, live.EventStartTime.Kind);
            Assert.True(live.EventStartTime > DateTime.Now.AddHours(-1) && live.EventStartTime < DateTime.Now.AddDays(7));
            var tv = Tile(vm, TileNumbers.Tv);
            Assert.Equal("MORNING MOTIVATION", tv.TV.FormattedName);
            Assert.Equal(401, tv.PreRequisite.Id);
            Assert.Equal(vm.AllDashboardData.PreRequisite.Title, tv.PreRequisite.Title);
            // The custom tiles come in the order the server sends them, not sorted by VideoTypeId.
            Assert.Equal(new[] { 2, 1, 7 }, vm.DashboardTiles.Where(x => x.Tile == TileNumbers.Custom).Select(x => x.Custom.VideoTypeId));
            Assert.NotNull(Tile(vm, TileNumbers.Alarm).AlarmVideo.ThumbnailURL);
            // One logged workout is 50 points. The user is the only one on this fresh server, so
            // rank 1 of 1.
            Assert.Equal((50, 1, 1), (vm.AllDashboardData.ScorecardInformation.TotalPoints, vm.AllDashboardData.ScorecardInformation.Rank,
                vm.AllDashboardData.ScorecardInformation.TotalNumberOfSubscribers));
            Assert.False(vm.AllDashboardData.ProgramCompletion.IsProgramCompleted);

            // The command sends NextUpWorkoutId and UserProgramId; previousSection is 0 because
            // nothing set it.
            vm.ShowWorkoutDetailCommand.Execute();

            navigator.AssertOpened<VideosDetailViewModel>(("videoId", "5"), ("userProgramVideoId", second.Id.ToString()), ("previousSection", "0"));
        }

        [Fact]
        public async Task A_trial_users_next_up_workout_is_locked_when_its_video_is_not_for_trials()
        {
            var user = await SignUp(false);

            // Before any log, the next-up workout is video 4, which trials may watch.
            var first = Tile(await Dashboard(), TileNumbers.NextUpWorkout).ProgramWeek.NextUpWorkout;
            Log(Entry(user, 1, 0));
            // After the first entry is logged, next up moves to video 5, which is not for trials,
            // so CanWatch turns false.
            var second = Tile(await Dashboard(), TileNumbers.NextUpWorkout).ProgramWeek.NextUpWorkout;

            Assert.Equal(4, first.VideoId);
            Assert.True(first.CanWatch);
            Assert.Equal(5, second.VideoId);
            Assert.False(second.CanWatch);
        }

        [Fact]
        public async Task The_program_is_completed_when_its_weeks_have_passed()
        {
            var user = await SignUp(true);
            // Back-dating the start 15 days puts the user past the program's weeks, so the server
            // reports the program completed.
            app.Server.Data.Programs.ProgramOf(user).StartedOn = DateTime.Now.AddDays(-15);
            Log(Entry(user, 1, 0));

            var vm = await Dashboard();

            var completion = vm.AllDashboardData.ProgramCompletion;
            Assert.True(completion.IsProgramCompleted);
            Assert.False(completion.ShowCongrats);
            // One of seven workouts done, with the 50 points and 300 calories of the single log.
            Assert.Equal((1, 7, 50, 300), (completion.CompletedWorkouts, completion.TotalWorkouts, completion.TotalPoints, completion.CaloriesBurned));
            Assert.Equal((2, 2, 3), (completion.CurrentProgramId, completion.CurrentWeekId, completion.SelectedProgramId));
            Assert.Equal(new[] { 2, 3 }, completion.ProgramList.Select(p => p.Id));
            // A completed program shows no next-up tile.
            Assert.Null(Tile(vm, TileNumbers.NextUpWorkout));
        }

        [Fact]
        public async Task Completing_a_program_week_gives_its_bonus_once()
        {
            var user = await SignUp(true);
            Log(Entry(user, 1, 0));
            Log(Entry(user, 1, 1));
            // Logging all three week-1 entries completes the week: 3 × 50 = 150 points.
            Log(Entry(user, 1, 2));

            var first = await Dashboard();
            var second = await Dashboard();

            // The first fetch reports the 100-point week bonus, so 150 + 100 = 250.
            Assert.Equal(100, first.AllDashboardData.ProgramCompletionBonus.Score);
            Assert.Equal(250, first.AllDashboardData.ScorecardInformation.TotalPoints);
            // The second fetch has no bonus and the total is still 250, so the bonus is given only
            // once.
            Assert.Null(second.AllDashboardData.ProgramCompletionBonus);
            Assert.Equal(250, second.AllDashboardData.ScorecardInformation.TotalPoints);
            Assert.Equal(5, second.NextUpWorkoutId);
        }

        [Fact]
        public async Task Watched_intro_videos_are_not_sent_again()
        {
            await SignUp(true);
            var vm = await Dashboard();

            // Both commands tell the server the intro videos were watched; the refetch below shows
            // the server leaving them out.
            Tile(vm, TileNumbers.GetStarted).GetStarted.GetStartedVideoWatchedCommand.Execute();
            Tile(vm, TileNumbers.Tv).PreRequisite.PrerequisiteVideoWatchedCommand.Execute();
            await vm.GetDashboard();

            Assert.Null(Tile(vm, TileNumbers.GetStarted));
            Assert.Null(Tile(vm, TileNumbers.Tv).PreRequisite);
            Assert.Null(vm.AllDashboardData.PreRequisite);
            // Only the prerequisite is dropped; the TV tile itself stays.
            Assert.NotNull(Tile(vm, TileNumbers.Tv).TV);
        }

        [Fact]
        public async Task Offline_the_dashboard_shows_the_kept_tiles_and_a_downloaded_next_up_workout_opens_offline()
        {
            await SignUp(true);
            // Built before any dashboard was fetched, so its LoadOrderCache has nothing kept and
            // leaves its tiles null.
            var before = Mvx.IoCProvider.IoCConstruct<DashboardViewModel>();
            before.LoadOrderCache();
            // An online fetch keeps the tiles for later offline use.
            await Dashboard();
            // Marks video 4, the current next-up video, as downloaded, so the offline next-up tile
            // can open it.
            app.Db.InsertUpdateItem(new DownloadedContent { RemoteId = 4, IsWorkoutVideo = true });
            Connectivity.SetNetworkAccess(NetworkAccess.None);

            var vm = await Dashboard();
            Assert.True(vm.HasException);
            // The failed fetch clears the tiles; LoadOrderCache then restores the kept ones.
            Assert.Null(vm.DashboardTiles);
            vm.LoadOrderCache();

            Assert.Null(before.DashboardTiles);
            Assert.Null(before.TilesOrdinal);
            Assert.Equal(7, vm.TilesOrdinal.Count);
            Assert.True(Tile(vm, TileNumbers.NextUpWorkout).IsOfflineTile);
            Assert.Equal(4, vm.NextUpWorkoutId);
        }

        [Fact]
        public async Task A_failed_call_is_a_server_error_unless_the_session_has_ended()
        {
            var user = await SignUp(true);
            app.Server.Data.Server.Maintenance = true;
            var maintenance = await Dashboard();
            app.Server.Data.Server.Maintenance = false;
            // After the session is ended, the cookie the app still sends names no user.
            app.Server.Data.Account.EndSession(SecurityContext.AuthCookie.Value);
            var ended = await Dashboard();

            Assert.True(maintenance.HasException);
            Assert.True(maintenance.ServerError);
            Assert.True(ended.HasException);
            Assert.False(ended.ServerError);
            // Without a session the failure is not a server error; instead the static
            // SessionContext flags HasExpectationFailed.
            Assert.True(SessionContext.HasExpectationFailed);
            Assert.Null(ended.DashboardTiles);
        }

        [Fact]
        public async Task The_rate_prompt_comes_after_three_workouts_and_a_not_now_postpones_it()
        {
            var user = await SignUp(true);
            Log(Entry(user, 1, 0));
            Log(Entry(user, 1, 1));
            // After two workouts the prompt is not yet due.
            var twoWorkouts = await Dashboard();
            Log(Entry(user, 1, 2));
            var threeWorkouts = await Dashboard();
            // Read before the answer below, because answering changes what this same view model
            // returns.
            var askedAfterThree = threeWorkouts.ShouldRatePopupDisplay();
            // "Not now" (LOW_TIER) postpones the prompt, so the next fetch does not ask.
            await threeWorkouts.UpdateRateSelectionInfo(AppRateTypes.LOW_TIER);
            var postponed = await Dashboard();
            // Back-dating the postponement by 31 days makes the prompt due again.
            app.Server.Data.Dashboard.RateSelectionOf(user.Id).On = DateTime.UtcNow.AddDays(-31);
            var later = await Dashboard();
            var askedAgain = later.ShouldRatePopupDisplay();
            await later.UpdateRateSelectionInfo(AppRateTypes.RATE_BUTTON_PRESSED);
            // After the rate button, even a year later the prompt does not return.
            app.Server.Data.Dashboard.RateSelectionOf(user.Id).On = DateTime.UtcNow.AddDays(-365);
            var rated = await Dashboard();

            Assert.False(twoWorkouts.ShouldRatePopupDisplay());
            Assert.True(askedAfterThree);
            Assert.False(threeWorkouts.HasException);
            Assert.False(threeWorkouts.ShouldRatePopupDisplay());
            Assert.False(postponed.ShouldRatePopupDisplay());
            Assert.True(askedAgain);
            Assert.False(rated.ShouldRatePopupDisplay());
        }

        [Fact]
        public async Task The_referral_question_is_asked_until_the_user_answers_it()
        {
            var user = await SignUp(false);
            var vm = new ReferralViewModel();

            var asked = await vm.CheckUserReferral();
            // The second option has Id 2, as the profile check below shows.
            await vm.SendSelectedReferral(asked[1].Id);
            var afterAnswer = await vm.CheckUserReferral();
            // Deleting the local preference acts like a fresh device: the server still knows the
            // answer, so no question comes back.
            app.Db.DeleteItems<Preferences>();
            var onAnotherDevice = await vm.CheckUserReferral();

            Assert.Equal(4, asked.Count);
            Assert.False(vm.HasException);
            Assert.Equal(2, app.Server.Data.SignUp.ProfileOf(user.Id).ReferralId);
            Assert.Null(afterAnswer);
            Assert.Null(onAnotherDevice);
            // The server's answer is written back to the local preferences.
            Assert.True(app.Db.GetItem<Preferences>().IsReferralSelected);
        }

        [Fact]
        public async Task An_unknown_referral_is_refused_and_the_question_stays_open()
        {
            await SignUp(false);
            var vm = new ReferralViewModel();

            // 99 is not one of the offered options, so the server refuses it.
            await vm.SendSelectedReferral(99);

            Assert.True(vm.HasException);
            // Nothing is stored locally on refusal, so the question is still asked below.
            Assert.Null(app.Db.GetItem<Preferences>());
            Assert.Equal(4, (await vm.CheckUserReferral()).Count);
        }

        [Fact]
        public async Task A_stored_unfinished_workout_is_resumed_in_its_detail_screen()
        {
            var user = await SignUp(true);
            var third = Entry(user, 1, 2);
            // The third entry (video 4) is stored as unfinished at section 1. The test then copies
            // it into the view model by hand.
            app.Db.InsertUpdateItem(new UnfinishedWorkout { UserId = user.Id, WorkoutType = WorkoutTypes.NextUp, VideoId = third.VideoId, UserProgramVideoId = third.Id, PreviousSection = 1 });
            var vm = await Dashboard();

            var saved = app.Db.GetItem<UnfinishedWorkout>(x => SecurityContext.UserId == x.UserId);
            vm.NextUpWorkoutId = saved.VideoId.Value;
            vm.UserProgramId = saved.UserProgramVideoId.Value;
            vm.PreviousSection = saved.PreviousSection;
            // The three commands run in this order and are checked in the same order below.
            vm.ShowWorkoutDetailCommand.Execute();
            vm.LiveWorkoutId = 1;
            vm.ShowLiveWorkoutDetailCommand.Execute();
            vm.CustomTileVideoId = 602;
            vm.ShowCustomWorkoutDetailCommand.Execute();

            navigator.AssertOpened<VideosDetailViewModel>(("videoId", "4"), ("userProgramVideoId", third.Id.ToString()), ("previousSection", "1"));
            navigator.AssertOpened<LiveWorkoutDetailViewModel>(("liveWorkoutId", "1"));
            navigator.AssertOpened<CustomVideoDetailViewModel>(("videoId", "602"));
        }

        [Fact]
        public async Task A_user_on_the_default_program_has_no_program_tiles_and_is_sent_to_program_selection()
        {
            // Program 1 is the default program, which has no program tiles.
            await SignUp(true, programId: 1);
            var vm = await Dashboard();

            // Opens program selection and tells it the call came from the dashboard.
            await vm.DoShowProgramSelectionView();

            Assert.Equal(1, SecurityContext.ProgramId);
            Assert.Null(Tile(vm, TileNumbers.NextUpWorkout));
            Assert.False(vm.AllDashboardData.ProgramCompletion.IsProgramCompleted);
            navigator.AssertOpened<ProgramSelectionViewModel>(("FromDashboard", "true"));
        }

        [Fact]
        public async Task A_gift_notice_is_sent_once()
        {
            var user = await SignUp(true);
            // Listing the user's email on the server makes the next dashboard carry a gift notice.
            app.Server.Data.SignUp.GiftEmails.Add(user.Email);

            var first = await Dashboard();
            var second = await Dashboard();

            Assert.False(string.IsNullOrEmpty(first.AllDashboardData.GiftSubscriptionMessage));
            Assert.Null(first.AllDashboardData.GrouponSubscriptionMessage);
            // The notice is not sent on the second fetch.
            Assert.Null(second.AllDashboardData.GiftSubscriptionMessage);
        }

        [Fact]
        public void The_side_menu_opens_the_screens_whose_view_models_exist()
        {
            // Navigation here takes no parameter, so each record holds an empty dictionary.
            var menu = new BaseViewModel();

            menu.ShowDashboardCommand.Execute(null);
            menu.ShowWorkoutCommand.Execute(null);

            navigator.AssertOpened<DashboardViewModel>();
            navigator.AssertOpened<WorkoutsViewModel>();
        }

        /// <summary>Records each navigation with its parameter as the name/value pairs the target's Prepare reads.</summary>
        private sealed class Navigator : IMvxNavigationService
        {
            /// <summary>
            /// Navigations in the order they happened; AssertOpened removes them from the front.
            /// </summary>
            private readonly List<(Type ViewModel, Dictionary<string, string> Parameter)> opened = new List<(Type, Dictionary<string, string>)>();

            public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
                where TViewModel : IMvxViewModel
            {
                // An empty dictionary, so AssertOpened with no pairs matches it.
                opened.Add((typeof(TViewModel), new Dictionary<string, string>()));
                return Task.FromResult(true);
            }

            public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
                where TViewModel : IMvxViewModel<TParameter>
            {
                // A JSON round trip turns the parameter's members into name/string pairs, so a
                // number such as a videoId of 5 is compared as "5".
                opened.Add((typeof(TViewModel), JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(param))));
                return Task.FromResult(true);
            }

            /// <summary>
            /// Reports success and records nothing; no test checks closing.
            /// </summary>
            public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
            {
                return Task.FromResult(true);
            }

            /// <summary>Asserts that the oldest navigation not yet checked opened TViewModel with exactly these parameters.</summary>
            public void AssertOpened<TViewModel>(params (string Name, string Value)[] parameters)
            {
                Assert.NotEmpty(opened);
                // Checks the oldest record first, so a test's asserts must follow the order in
                // which its commands ran.
                var (viewModel, parameter) = opened[0];
                opened.RemoveAt(0);
                Assert.Equal(typeof(TViewModel), viewModel);
                // Dictionary equality is exact, so an extra or missing parameter fails the test.
                Assert.Equal(parameters.ToDictionary(p => p.Name, p => p.Value), parameter);
            }
        }
    }
}
