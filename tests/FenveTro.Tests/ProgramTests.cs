/*
 * Drives the program view models directly against the stub back end held by TestApp, with no
 * screen. Each test signs a user up and, where it needs to, moves the program's start back. It
 * then calls a view model's load or save method and checks both the result and a fresh load
 * through MyProgram. Week and Day read the client-side models the same way the screen tests read
 * the server. Later assertions depend on the order of calls, such as Prepare before loading and
 * setting a selection before UpdateProgramAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>My program, its week editors, program selection and change, reminder data and preferences against the stand-in back end.</summary>
    public sealed class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own TestApp, and
        /// Dispose tears it down afterwards.
        /// </summary>
        private readonly TestApp app = new TestApp();

        public void Dispose() => app.Dispose();

        private IMvxMessenger Messenger => Mvx.IoCProvider.Resolve<IMvxMessenger>();

        /// <summary>Moves the start of the user's program back, so that its weeks fall on known sides of today.</summary>
        private void StartProgramDaysAgo(ServerData.User user, int days)
        {
            // Seven days back puts the user in week 2. Thirty days back puts the user past the end
            // of the three-week program.
            app.Server.Data.Programs.ProgramOf(user).StartedOn = DateTime.Now.AddDays(-days);
        }

        private async Task<UserProgramModel> MyProgram()
        {
            // It is built through the container, so its dependencies are injected as in the app.
            var vm = Mvx.IoCProvider.IoCConstruct<MyProgramViewModel>();
            await vm.GetMyProgramAsync();
            // The check runs here, so a failed load stops the test at once instead of failing
            // later on a null model.
            Assert.False(vm.HasException);
            return vm.UserProgramModel;
        }

        private static UserProgramWeeks Week(UserProgramModel program, int number) => program.ProgramDetails.UserProgramWeeks.Single(w => w.WeekNumber == number);

        /// <summary>
        /// Day-off days are entries of their own, named "DAY OFF".
        /// </summary>
        private static string[] Day(UserProgramWeeks week, int day) => week.UserProgramVideosList.Where(v => v.DayNumber == day).Select(v => v.VideoName).ToArray();

        [Fact]
        public async Task A_subscriber_sees_the_weeks_of_its_program_day_by_day()
        {
            await app.SignUpSubscriberAsync();

            var program = await MyProgram();

            Assert.Equal(1, program.ProgramDetails.ProgramId);
            Assert.Equal("Foundations", program.ProgramDetails.ProgramName);
            Assert.False(program.IsProgramCompleted);
            Assert.Equal(new[] { 1, 2, 3 }, program.ProgramDetails.UserProgramWeeks.Select(w => w.WeekNumber));
            var week1 = Week(program, 1);
            Assert.True(week1.IsCurrent);
            Assert.Equal(7, week1.UserProgramDays.Count);
            // Every day from 0 to 6 has at least one entry, day-offs included.
            Assert.Equal(Enumerable.Range(0, 7), week1.UserProgramVideosList.Select(v => v.DayNumber).Distinct());
            Assert.Equal(new[] { "Morning Flow", "Deep Stretch" }, Day(week1, 5));
            Assert.Equal(new[] { "DAY OFF" }, Day(week1, 2));
            // A day-off in the current week is NotStarted, while the real workouts of the future
            // week 2 are Pending.
            Assert.Equal(WorkoutCompletionStatusEnum.NotStarted, week1.UserProgramVideosList.First(v => v.DayNumber == 2).CompletionStatus);
            Assert.All(Week(program, 2).UserProgramVideosList.Where(v => v.VideoId != null), v => Assert.Equal(WorkoutCompletionStatusEnum.Pending, v.CompletionStatus));
            // Each video points to its day object, which carries the same date as the week's own
            // day list.
            Assert.Equal(week1.UserProgramDays[5].DayAsDate, week1.UserProgramVideosList.First(v => v.DayNumber == 5).UserProgramDays.DayAsDate);
        }

        [Fact]
        public async Task A_workout_dragged_to_another_day_is_saved_and_the_server_returns_the_change()
        {
            await app.SignUpSubscriberAsync();
            var program = await MyProgram();
            var week2 = Week(program, 2);
            var moved = week2.UserProgramVideosList.Single(v => v.VideoName == "Core Basics");

            // As the drag-and-drop adapter saves a week: the item takes the new day, the week is saved through a new popup view model.
            moved.DayNumber = 4;
            var result = new WorkoutsWeekPopupViewModel { UserProgramModel = program, SelectedWeekId = week2.Id }.SaveWeek();

            Assert.Equal(week2.Id, result.Id);
            // A move comes back as an addition on day 4 and a deletion from day 1 with the same
            // id.
            Assert.Equal((moved.Id, 4), result.AddedVideoList.Select(v => (v.Id, v.Day)).Single());
            Assert.Equal((moved.Id, 1), result.DeletedVideoList.Select(v => (v.Id, v.Day)).Single());
            // The added entry is dated on the week's day 4.
            Assert.Equal(week2.UserProgramDays[4].DayAsDate, result.AddedVideoList[0].StartedOn);
            var reloaded = Week(await MyProgram(), 2);
            Assert.Equal(new[] { "Core Basics" }, Day(reloaded, 4));
            // After reload, the emptied day 1 shows a day-off entry again.
            Assert.Equal(new[] { "DAY OFF" }, Day(reloaded, 1));
        }

        [Fact]
        public async Task The_week_popup_adds_and_deletes_workouts_and_saves_the_week()
        {
            await app.SignUpSubscriberAsync();
            var week2Id = Week(await MyProgram(), 2).Id;
            var vm = Mvx.IoCProvider.IoCConstruct<WorkoutsWeekPopupViewModel>();
            // Prepare takes an anonymous object whose id is the week to open. It must come before
            // GetMyProgram.
            vm.Prepare(new { id = week2Id });

            await vm.GetMyProgram();

            Assert.False(vm.HasException);
            Assert.Equal(2, vm.SelectedWeek.WeekNumber);
            Assert.Equal(7, vm.ProgramModel.ProgramVideos.Select(v => v.Day).Distinct().Count());
            // The popup view model reacts to this message by adding the video to its selected
            // week, on day 2.
            Messenger.Publish(new ShouldUpdateViewMesage(this, new UserProgramVideos
            {
                VideoId = 7, VideoName = "Hip Openers", DayNumber = 2, UserProgramWeekId = week2Id,
                UserProgramDays = vm.SelectedWeek.UserProgramDays[2], CompletionStatus = WorkoutCompletionStatusEnum.Ready
            }));
            // The delete command removes Balance and Breath, leaving day 3 as a day off.
            vm.SelectedWeek.UserProgramVideosList.Single(v => v.VideoName == "Balance and Breath").DeleteVideo.Execute();
            Assert.Equal(new[] { "Hip Openers" }, Day(vm.SelectedWeek, 2));
            Assert.Equal(new[] { "DAY OFF" }, Day(vm.SelectedWeek, 3));

            var result = vm.SaveWeek();

            Assert.True(vm.IsSaved);
            Assert.Equal((7, 2), result.AddedVideoList.Select(v => (v.VideoId.Value, v.Day)).Single());
            // The new entry gets a non-zero id from the server when the week is saved.
            Assert.NotEqual(0, result.AddedVideoList[0].Id);
            Assert.Equal("Balance and Breath", result.DeletedVideoList.Single().VideoName);
            var reloaded = Week(await MyProgram(), 2);
            Assert.Equal(new[] { "Hip Openers" }, Day(reloaded, 2));
            Assert.Equal(new[] { "DAY OFF" }, Day(reloaded, 3));
        }

        [Fact]
        public async Task The_week_popup_of_another_users_week_fails()
        {
            var other = await app.SignUpAsync("bob@example.com");
            var otherWeekId = app.Server.Data.Programs.ProgramOf(other).Weeks[0].Id;
            await app.SignUpSubscriberAsync();
            var vm = Mvx.IoCProvider.IoCConstruct<WorkoutsWeekPopupViewModel>();
            // This id belongs to another user's week.
            vm.Prepare(new { id = otherWeekId });

            await vm.GetMyProgram();

            // Loading another user's week fails and leaves no week selected.
            Assert.True(vm.HasException);
            Assert.Null(vm.SelectedWeek);
        }

        [Fact]
        public async Task The_my_program_popup_adds_the_workout_chosen_in_the_workouts_list_to_a_day()
        {
            var user = await app.SignUpSubscriberAsync();
            StartProgramDaysAgo(user, 7);
            var vm = Mvx.IoCProvider.IoCConstruct<MyProgramPopupViewModel>();
            await vm.GetMyProgramAsync();
            // With the start a week back, the current week is 2 while the presented week still
            // starts at 1.
            Assert.Equal(2, vm.GetCurrentWeekNumber());
            Assert.Equal(1, vm.PresentedWeekNumber);
            Assert.Equal(3, vm.ProgramWeekCount);
            var saves = 0;
            using var token = Messenger.Subscribe<SaveWeeksMyProgramPopupMessage>(_ => saves++);
            // CreatedOn is copied from an existing video of the program.
            vm.WorkoutToAddProgram = new UserProgramVideos { VideoId = 4, VideoName = "Power Hour", VideoDifficulty = 3, CreatedOn = vm.ProgramVideos[0].CreatedOn };

            // GetProgramVideos takes the week number minus one, so index 0 is week 1. That week is
            // passed, so adding to it publishes no save and leaves its day 2 as a day off.
            vm.GetProgramVideos(0).First(v => v.DayNumber == 2).AddWorkoutToWeek.Execute();
            Assert.Equal(0, saves);
            vm.ProgramVideos = vm.GetProgramVideos(2);
            // Index 2 is week 3, which is in the future. Adding to its Monday publishes one save
            // message.
            vm.ProgramVideos.Single(v => v.DayNumber == 1).AddWorkoutToWeek.Execute();
            Assert.Equal(1, saves);

            var week3 = Week(vm.UserProgramModel, 3);
            Assert.Equal(new[] { "DAY OFF" }, Day(Week(vm.UserProgramModel, 1), 2));
            Assert.Equal(new[] { "Power Hour" }, Day(week3, 1));
            // SaveProgramWeeks sends the week to the server, and the reload below shows it kept.
            var result = vm.SaveProgramWeeks(week3);
            Assert.False(vm.HasException);
            Assert.Equal((4, 1), result.AddedVideoList.Select(v => (v.VideoId.Value, v.Day)).Single());
            Assert.Equal(new[] { "Power Hour" }, Day(Week(await MyProgram(), 3), 1));
        }

        [Fact]
        public async Task Choosing_a_program_of_a_category_puts_the_user_on_it_from_week_one()
        {
            await app.SignUpSubscriberAsync();
            var vm = Mvx.IoCProvider.IoCConstruct<ProgramSelectionViewModel>();
            // FromDashboard false means the selection is opened from my program.
            vm.Prepare(new { FromDashboard = false });
            vm.GetProgramCategories();
            vm.GetProgramList();
            Assert.False(vm.HasException);
            Assert.Equal(new[] { "Beginner", "Strength", "Flexibility" }, vm.ProgramCategories.Select(c => c.Name));
            Assert.Equal(3, vm.Programs.Count);
            // The initial state is program 1, in week 1, at fitness level 1.
            Assert.Equal((1, "WEEK 1", true, 1), (vm.ProgramId, vm.CurrentWeekName, vm.IsWeekOne, vm.UserFitnessLevelDifficulty));

            // Category 2 leaves only Power Builder.
            vm.FilterProgramsByCategories(new List<long> { 2 });
            Assert.Equal(new[] { "Power Builder" }, vm.Programs.Select(p => p.Name));
            // The select command publishes OpenDialogMessage with the program. The handler sets it
            // as the selection, in place of the dialog.
            using var token = Messenger.Subscribe<OpenDialogMessage>(m => vm.SelectedProgram = m.SelectedProgram);
            vm.Programs[0].SelectCommand.Execute();
            // Restart true starts the new program from week 1.
            vm.Restart = true;
            await vm.UpdateProgramAsync();

            Assert.False(vm.HasException);
            // A successful change also updates the session's program id.
            Assert.Equal(2, SecurityContext.ProgramId);
            var program = await MyProgram();
            Assert.Equal("Power Builder", program.ProgramDetails.ProgramName);
            Assert.True(Week(program, 1).IsCurrent);
        }

        [Fact]
        public async Task Continuing_the_week_keeps_the_week_number_in_the_new_program()
        {
            var user = await app.SignUpSubscriberAsync();
            StartProgramDaysAgo(user, 7);
            var vm = Mvx.IoCProvider.IoCConstruct<ProgramSelectionViewModel>();
            vm.GetProgramList();
            Assert.Equal(("WEEK 2", false), (vm.CurrentWeekName, vm.IsWeekOne));

            // Here the selection is set directly, without the message.
            vm.SelectedProgram = vm.Programs.Single(p => p.Id == 3);
            // Restart false continues from the current week, so week 2 stays current in Open Body.
            vm.Restart = false;
            await vm.UpdateProgramAsync();

            var program = await MyProgram();
            Assert.Equal("Open Body", program.ProgramDetails.ProgramName);
            Assert.True(Week(program, 2).IsCurrent);
        }

        [Fact]
        public async Task After_a_finished_program_the_change_program_screen_starts_the_next_one()
        {
            var user = await app.SignUpSubscriberAsync();
            StartProgramDaysAgo(user, 30);
            // Thirty days exceeds the three weeks, so the program is completed and the session
            // marks it finished.
            Assert.True((await MyProgram()).IsProgramCompleted);
            Assert.True(SecurityContext.IsProgramFinished);
            SessionContext.ProgramComletionData = new ProgramCompletionInfo { IsProgramCompleted = true, ProgramName = "Foundations", SelectedProgramId = 1 };
            var vm = Mvx.IoCProvider.IoCConstruct<ChangeProgramViewModel>();
            ((MvvmCross.ViewModels.IMvxViewModel<bool>)vm).Prepare(true);
            Assert.True(vm.IsFromDashboard);
            Assert.Equal("Foundations", vm.ProgramCompletionData.ProgramName);

            // An unknown program id fails and leaves the session on program 1.
            vm.NextProgramId = 99;
            await vm.UpdateProgram();
            Assert.True(vm.HasException);
            Assert.Equal(1, SecurityContext.ProgramId);

            vm.NextProgramId = 3;
            await vm.UpdateProgram();

            Assert.False(vm.HasException);
            Assert.Equal(3, SecurityContext.ProgramId);
            // After a successful change, the finished flag is cleared and the calendar is flagged
            // to be reprocessed.
            Assert.False(SecurityContext.IsProgramFinished);
            Assert.True(SessionContext.ReprocessCalendar);
            var program = await MyProgram();
            Assert.False(program.IsProgramCompleted);
            Assert.True(Week(program, 1).IsCurrent);
        }

        [Fact]
        public async Task Reminder_data_holds_the_workouts_from_today_and_comes_again_only_when_changed()
        {
            var user = await app.SignUpSubscriberAsync();
            StartProgramDaysAgo(user, 7);
            var vm = new BaseViewModel();

            // With the start a week back, the reminder data begins today.
            var reminders = await vm.GetUserProgramForCalendarReminder();

            Assert.False(vm.HasException);
            // The passed week 1 is absent from the data.
            Assert.DoesNotContain(reminders.UserProgramWeeks, w => w.WeekNumber == 1);
            Assert.Equal(4, reminders.UserProgramWeeks.Single(w => w.WeekNumber == 3).ProgramVideos.Count);
            Assert.All(reminders.UserProgramWeeks.SelectMany(w => w.ProgramVideos), v => Assert.True(v.StartedOn >= DateTime.Today));
            // The answer leaves an ETag in the local database. The next call sends it, and gets
            // null because nothing has changed.
            Assert.False(string.IsNullOrEmpty(app.Db.GetItem<ETag>().CalendarEventTag));
            Assert.Null(await vm.GetUserProgramForCalendarReminder());
            Assert.False(vm.HasException);

            var program = await MyProgram();
            var week3 = Week(program, 3);
            week3.RemoveWorkout(week3.UserProgramVideosList.First(v => v.VideoName == "Hip Openers"));
            // Removing a workout and saving week 3 changes the program, so the next call returns
            // data again.
            new WorkoutsWeekPopupViewModel { UserProgramModel = program, SelectedWeekId = week3.Id }.SaveWeek();

            var changed = await vm.GetUserProgramForCalendarReminder();
            Assert.Equal(3, changed.UserProgramWeeks.Single(w => w.WeekNumber == 3).ProgramVideos.Count);
            var tag = app.Db.GetItem<ETag>();
            // Clearing the stored tag also makes the next call return data.
            tag.CalendarEventTag = string.Empty;
            app.Db.InsertUpdateItem(tag);
            Assert.NotNull(await vm.GetUserProgramForCalendarReminder());
        }

        [Fact]
        public async Task Preferences_are_saved_and_come_back_on_reload()
        {
            await app.SignUpSubscriberAsync();
            var vm = Mvx.IoCProvider.IoCConstruct<PreferencesViewModel>();
            vm.GetPreferences();
            Assert.False(vm.HasException);
            // The defaults are a zone of 110 to 150, PG on, and reminders off.
            Assert.Equal((110, 150, true, false), (vm.PrefResult.TargetHrZoneLB, vm.PrefResult.TargetHrZoneUB, vm.PrefResult.PgRating, vm.PrefResult.IsReminderOnAndroid));
            Assert.NotNull(vm.PrefResult.PgRatedVideo.MobileVideoUrl);

            vm.PrefResult.IsMetric = true;
            vm.PrefResult.LowBandwithMobile = true;
            vm.PrefResult.HasMarketingMailRestriction = true;
            vm.PrefResult.PgRating = false;
            vm.PrefResult.IsReminderOnAndroid = true;
            // True sets the lower bound and false the upper bound.
            vm.UpdateMinMaxValue(true, 100);
            vm.UpdateMinMaxValue(false, 160);
            Assert.Equal(("100 bpm", "160 bpm"), (vm.UserMinHRTxt, vm.UserMaxHRTxt));
            // Each picker stops one short of the other bound: lower-bound choices end at 159,
            // below 160, and upper-bound choices start at 101, above 100.
            Assert.Equal((159, 101), (vm.MinTargetHRZones.Last().Value, vm.MaxTargetHRZones.First().Value));
            vm.SavePreferencesCommand.Execute();

            Assert.False(vm.HasException);
            // Saving also updates the session's metric flag, its lower zone bound and its reminder
            // flag.
            Assert.True(SecurityContext.IsMeasurementMetric);
            Assert.Equal(100, SecurityContext.TargetHRZoneLB);
            Assert.True(SessionContext.IsCalendarReminderOn);
            var reloaded = Mvx.IoCProvider.IoCConstruct<PreferencesViewModel>();
            reloaded.GetPreferences();
            var p = reloaded.PrefResult;
            Assert.Equal((true, true, true, false, true, 100, 160), (p.IsMetric, p.LowBandwithMobile, p.HasMarketingMailRestriction, p.PgRating, p.IsReminderOnAndroid, p.TargetHrZoneLB, p.TargetHrZoneUB));
        }

        [Fact]
        public async Task A_heart_rate_zone_that_does_not_rise_is_refused()
        {
            await app.SignUpSubscriberAsync();
            var vm = Mvx.IoCProvider.IoCConstruct<PreferencesViewModel>();
            vm.GetPreferences();

            // An upper bound equal to the lower bound is a zone that does not rise.
            vm.PrefResult.TargetHrZoneUB = vm.PrefResult.TargetHrZoneLB;
            vm.SavePreferencesCommand.Execute();

            Assert.True(vm.HasException);
            // The server refuses with 400, and the reload shows the upper bound still at 150.
            Assert.Equal(400, SessionContext.StatusCode);
            vm.GetPreferences();
            Assert.Equal(150, vm.PrefResult.TargetHrZoneUB);
        }

        [Fact]
        public async Task The_my_program_introduction_counts_as_seen_once_marked()
        {
            await app.SignUpSubscriberAsync();
            var vm = new MyProgramInfoViewModel();

            // Marking reports success, and after that the introduction counts as seen.
            Assert.False(vm.IsPopupSeen());
            Assert.True(vm.MarkPopupSeen());
            Assert.True(vm.IsPopupSeen());
            Assert.False(vm.HasException);
        }

        [Fact]
        public async Task Without_a_session_my_program_sets_HasException()
        {
            // No one has signed up here, so there is no session.
            var vm = Mvx.IoCProvider.IoCConstruct<MyProgramViewModel>();

            await vm.GetMyProgramAsync();

            Assert.True(vm.HasException);
            Assert.Null(vm.UserProgramModel);
            // The call fails with 401 and leaves no program model.
            Assert.Equal(401, SessionContext.StatusCode);
        }
    }
}
