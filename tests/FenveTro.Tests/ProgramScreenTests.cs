/*
 * Drives the program screens end to end through the host app, as a user would. Each test logs a
 * subscriber in, moves around by tapping named views on the device, reads the screen back as a
 * text dump, and checks it against the stub server's data. Column parses a week out of that dump,
 * while Week and Day read the same week from the server, so both sides can be compared. Many
 * screens answer from background work, so tests wait for a marker with app.Wait or SpinWait before
 * asserting. The tests share the "Host" collection, so xUnit runs them one at a time against one
 * host.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>My program, its week editor, program selection and change, calendar reminders and preferences through the host as a user does them.</summary>
    [Collection("Host")]
    public sealed class ProgramScreenTests
    {
        /// <summary>
        /// LogIn uses this password for every account.
        /// </summary>
        private const string Password = "Secret-123";
        /// <summary>
        /// xUnit passes this in through the "Host" collection, so each test in that collection
        /// drives the same host, device and stub server.
        /// </summary>
        private readonly HostApp app;

        public ProgramScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>A Subscriber (paid by the test) logs in on the login screen and is on the dashboard; arrange changes the server's data first.</summary>
        private async Task<(Device, ServerData.User)> LogIn(string email, Action<ServerData.User> arrange = null)
        {
            var user = await app.LogInSubscriberAsync(email, Password, arrange, programId: null);
            // The device is read after the login has finished, so it is the device the login
            // drove.
            var device = app.Device;
            // The dashboard sends a user on the default program to the program selection; Back returns to the dashboard.
            if (device.Screen().StartsWith("== ProgramSelectionView"))
                device.Back();
            return (device, user);
        }

        /// <summary>Opens my program from the side menu and closes the first visit's introduction (both answer from Task.Run).</summary>
        private string OpenMyProgram(Device device)
        {
            // The number after the view name picks an item by index: item 1 of the side menu opens
            // my program.
            device.Tap("llSideMenu 1");
            // The returned text is taken while the introduction is still open. Tests that need the
            // week rows call device.Screen() again after the cancel tap.
            var screen = app.Wait("cancelBtn");
            device.Tap("cancelBtn");
            return screen;
        }

        /// <summary>The rows of week column n (from 1) of my program's screen as "day name", e.g. "W Core Basics".</summary>
        private static string[] Column(string screen, int n)
        {
            // Trimming removes the indentation, so the StartsWith checks below match at any
            // nesting depth.
            var lines = screen.Split('\n').Select(l => l.Trim()).ToList();
            // If no header for week n is found, FindIndex gives -1 and Skip(0) scans from the top
            // of the screen.
            var start = lines.FindIndex(l => l.StartsWith("txt_week TextView \"WEEK " + n + "\""));
            // A week's rows end at its "Open week" button or at its drag handle, whichever comes
            // first. This keeps the next week's rows out.
            var rows = lines.Skip(start + 1).TakeWhile(l => !l.StartsWith("cellButton") && !l.StartsWith("img_drag_drop")).ToList();
            // The i-th day label is paired with the i-th video name. A day holding two workouts
            // gives two rows with the same letter, so Friday with Morning Flow and Deep Stretch
            // gives "F Morning Flow" and "F Deep Stretch". ElementAt throws if there are fewer
            // names than day labels.
            return rows.Where(l => l.StartsWith("txtDay")).Select((l, i) => l.Split('"')[1] + " " + rows.Where(r => r.StartsWith("txtVideoName")).ElementAt(i).Split('"')[1]).ToArray();
        }

        /// <summary>Opens the settings from the side menu, then their preferences tab, once loaded (from Task.Run).</summary>
        private string OpenPreferences(Device device)
        {
            device.Tap("llSideMenu 9");
            device.Tap("prefBtn");
            // The false argument waits until the loading text is gone, so the preferences have
            // arrived before the screen is returned.
            return app.Wait("tv_loading", false);
        }

        /// <summary>
        /// This reads the server's copy of the program, not the client's. Single throws unless
        /// exactly one week has the number.
        /// </summary>
        private ServerData.UserWeek Week(ServerData.User user, int number) => app.Server.Data.Programs.ProgramOf(user).Weeks.Single(w => w.Number == number);

        /// <summary>
        /// Days are numbered as in DayOfWeek, with 0 for Sunday. Titles come in Ordinal order, so
        /// week 1 day 5 gives Morning Flow and then Deep Stretch.
        /// </summary>
        private string[] Day(ServerData.User user, int week, int day) =>
            Week(user, week).Workouts.Where(w => w.Day == day).OrderBy(w => w.Ordinal).Select(w => app.Server.Data.Workouts.FindVideo(w.VideoId).Title).ToArray();

        [Fact]
        public async Task A_subscriber_sees_its_program_week_by_week()
        {
            var (device, user) = await LogIn("weeks@example.com");

            var screen = OpenMyProgram(device);

            Assert.StartsWith("== MyProgramView", screen);
            Assert.Contains("dlg_title TextView \"MY PROGRAM\"", screen);
            // Closing the introduction makes the server record it as seen. The loop waits up to 15
            // seconds for that flag.
            Assert.True(SpinWait.SpinUntil(() => app.Server.Data.Programs.PreferencesOf(user).MyProgramPopupSeen, TimeSpan.FromSeconds(15)));
            // The screen is read again, because the text from OpenMyProgram still showed the
            // introduction.
            screen = device.Screen();
            Assert.Equal(new[] { "WEEK 1", "WEEK 2", "WEEK 3" }, screen.Split('\n').Where(l => l.Contains("txt_week")).Select(l => l.Split('"')[1]));
            Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("cellButton Button \"Open week\"")));
            // Week 1 has eight rows for seven days, because Friday holds two workouts.
            Assert.Equal(new[] { "S Weekly Guide", "M Morning Flow", "T DAY OFF", "W Core Basics", "T DAY OFF", "F Morning Flow", "F Deep Stretch", "S DAY OFF" }, Column(screen, 1));
        }

        [Fact]
        public async Task A_week_opened_from_my_program_is_changed_and_saved()
        {
            var (device, user) = await LogIn("edit-week@example.com");
            OpenMyProgram(device);

            // Button index 1 opens week 2, whose Monday holds Core Basics.
            device.Tap("cellButton 1");
            app.Wait("txtWorkoutName TextView \"Core Basics\"");
            // Delete button 1 is the Monday row, and the app asks for confirmation first.
            device.Tap("btnDeleteWorkout 1");
            Assert.Contains("TO DELETE THIS WORKOUT?", device.Screen());
            device.Tap("buttonYes");
            // Add button 4 is Thursday, so the chosen workout goes to day 4.
            device.Tap("btnAddWorkout 4");
            app.Wait("Core Burn");
            device.Tap("Core Burn");
            device.Tap("btnSave");

            var screen = app.Wait("toast: Your new program is loaded.");
            Assert.StartsWith("== MyProgramView", screen);
            Assert.Contains("toast: Your new program is loaded.", screen);
            Assert.Contains("txtVideoName TextView \"Core Burn\"", screen);
            Assert.Equal(new[] { "S Weekly Guide", "M DAY OFF", "T DAY OFF", "W Balance and Breath", "T Core Burn", "F Deep Stretch", "S DAY OFF" }, Column(screen, 2));
            // The server agrees with the screen: Monday is empty, Thursday now holds Core Burn,
            // and Friday's untouched workout is still there.
            Assert.Empty(Day(user, 2, 1));
            Assert.Equal(new[] { "Core Burn" }, Day(user, 2, 4));
            Assert.Equal(new[] { "Deep Stretch" }, Day(user, 2, 5));
        }

        [Fact]
        public async Task A_workout_dragged_to_another_day_is_saved_and_the_server_returns_the_changed_week()
        {
            var (device, user) = await LogIn("drag@example.com");
            OpenMyProgram(device);
            ProgramWeekEditModel returned = null;
            // Disposing the token at the end of the test ends the subscription. The handler keeps
            // the week the server returns after the drop.
            using var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<ProcessCalendarDragDropMessage>(m => returned = m.Result);

            // Wednesday's workout over Thursday and Friday onto Saturday.
            device.Drag("lst_wrokouts", 3, 7);
            // If the message never comes, returned stays null and the assertions below fail.
            SpinWait.SpinUntil(() => returned != null, TimeSpan.FromSeconds(15));

            Assert.Equal(new[] { "S Weekly Guide", "M Morning Flow", "T DAY OFF", "W DAY OFF", "T DAY OFF", "F Morning Flow", "F Deep Stretch", "S Core Basics" }, Column(device.Screen(), 1));
            Assert.Equal(new[] { "Core Basics" }, Day(user, 1, 6));
            Assert.Empty(Day(user, 1, 3));
            // The moved workout keeps its server id through the drop.
            var moved = Week(user, 1).Workouts.Single(w => w.VideoId == 2).Id;
            Assert.Equal(Week(user, 1).Id, returned.Id);
            // A move is reported as two changes with the same id: an addition on Saturday (6) and
            // a deletion from Wednesday (3).
            Assert.Equal((moved, 6), returned.AddedVideoList.Select(v => (v.Id, v.Day)).Single());
            Assert.Equal((moved, 3), returned.DeletedVideoList.Select(v => (v.Id, v.Day)).Single());
        }

        [Fact]
        public async Task The_program_chosen_from_my_program_replaces_the_weeks()
        {
            var (device, user) = await LogIn("choose@example.com");
            OpenMyProgram(device);

            // The fitness level image opens the program selection.
            device.Tap("img_fitness_level");
            Assert.StartsWith("== ProgramSelectionView", app.Wait("btnSelectProgram"));
            // Tapping a category filters the list, so only Power Builder is left and Foundations
            // drops out.
            device.Tap("Strength");
            var screen = device.Screen();
            Assert.Contains("txtProgramName TextView \"POWER BUILDER\"", screen);
            Assert.DoesNotContain("FOUNDATIONS", screen);
            // With the filtered list, index 0 is Power Builder.
            device.Tap("btnSelectProgram 0");

            screen = app.Wait("toast: Your new program is loaded.");
            Assert.StartsWith("== MyProgramView", screen);
            Assert.Contains("toast: Your new program is loaded.", screen);
            // Power Builder has two weeks, where Foundations had three.
            Assert.Equal(new[] { "WEEK 1", "WEEK 2" }, screen.Split('\n').Where(l => l.Contains("txt_week")).Select(l => l.Split('"')[1]));
            Assert.Contains("txtVideoName TextView \"Power Hour\"", screen);
            Assert.Equal("Power Builder", app.Server.Data.Programs.ProgramOf(user).Program.Name);
        }

        [Fact]
        public async Task A_passed_week_cannot_be_opened()
        {
            // A start date a week back makes week 1 passed and week 2 current.
            var (device, _) = await LogIn("passed@example.com", user => app.Server.Data.Programs.ProgramOf(user).StartedOn = DateTime.Now.AddDays(-7));

            var screen = OpenMyProgram(device);
            screen = device.Screen();

            // Only two "Open week" buttons remain, because the passed week 1 has none.
            Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("cellButton Button \"Open week\"")));
            // The indexes count the buttons that are shown, so index 0 now opens week 2.
            device.Tap("cellButton 0");
            app.Wait("txtWorkoutName TextView \"Core Basics\"");
            // The expected label is computed as today minus its DayOfWeek plus one, which is the
            // Monday of the current week. On a Wednesday that is 3 subtracted and 1 added, so two
            // days back. The invariant culture keeps day and month names in English.
            Assert.Contains("txtWorkoutDay TextView \"" + DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek + 1).ToString("dddd, MMMM d", System.Globalization.CultureInfo.InvariantCulture) + "\"", device.Screen());
        }

        [Fact]
        public async Task The_current_week_offers_no_workout_on_a_passed_day_and_marks_a_completed_one()
        {
            var (device, _) = await LogIn("week-marks@example.com", user =>
            {
                app.Server.Data.Programs.ProgramOf(user).StartedOn = DateTime.Today;
                // Wednesday's workout of week 1 is marked completed before login.
                Week(user, 1).Workouts.Single(w => w.Day == 3).Completed = true;
            });
            OpenMyProgram(device);

            device.Tap("cellButton 0");

            // Week 1 is this week; each row starts with its day ("Wednesday, December 16").
            var rows = app.Wait("txtWorkoutName TextView \"Core Basics\"").Split("    [").Skip(1).ToArray();
            // There are eight rows, as in the week 1 column, because Friday has two.
            Assert.Equal(8, rows.Length);
            foreach (var row in rows)
            {
                // The day name before the comma in the first quoted string parses directly as a
                // DayOfWeek.
                var day = Enum.Parse<DayOfWeek>(row.Split('"')[1].Split(',')[0]);
                // A row offers an add button exactly when its day is today or later in the week.
                Assert.Equal(day >= DateTime.Today.DayOfWeek, row.Contains("btnAddWorkout"));
            }
            Assert.Contains("imgProgress ImageView image", rows.Single(r => r.Contains("\"Core Basics\"")));
            // Only workouts show progress, so day-off rows have no progress image.
            Assert.All(rows.Where(r => r.Contains("\"DAY OFF\"")), r => Assert.DoesNotContain("imgProgress", r));
        }

        [Fact]
        public async Task After_week_one_another_program_asks_to_restart_or_continue_the_week()
        {
            var (device, user) = await LogIn("continue@example.com", user =>
            {
                // The user is moved to another program before login and dated a week back, so it
                // is in week 2 when choosing again.
                app.Server.Data.Programs.Change(user, 2, true);
                app.Server.Data.Programs.ProgramOf(user).StartedOn = DateTime.Now.AddDays(-7);
            });
            // The start is read before the change, to prove Continue keeps it.
            var started = app.Server.Data.Programs.ProgramOf(user).StartedOn;
            OpenMyProgram(device);
            device.Tap("img_fitness_level");
            app.Wait("btnSelectProgram");

            // Index 2 of the list is Open Body.
            device.Tap("btnSelectProgram 2");
            var screen = device.Screen();
            Assert.Contains("You are in WEEK 2 of your program. Restart the week or continue?", screen);
            Assert.Contains("[Restart week]", screen);
            device.Tap("Continue week");

            app.Wait("== MyProgramView");
            var program = app.Server.Data.Programs.ProgramOf(user);
            // Continue week changes the program but keeps the old start date, and with it the week
            // number.
            Assert.Equal(("Open Body", started), (program.Program.Name, program.StartedOn));
        }

        [Fact]
        public async Task A_harder_program_is_confirmed_first_and_cancel_keeps_the_program()
        {
            // The user starts on Open Body (program 3).
            var (device, user) = await LogIn("harder@example.com", user => app.Server.Data.Programs.Change(user, 3, true));
            OpenMyProgram(device);
            device.Tap("img_fitness_level");
            app.Wait("btnSelectProgram");

            // Index 1 is Power Builder. It is harder than the user's level, so a confirmation is
            // shown before any change.
            device.Tap("btnSelectProgram 1");
            Assert.Contains("Power Builder is more difficult than your current level.", device.Screen());
            device.Tap("Cancel");

            Assert.StartsWith("== ProgramSelectionView", device.Screen());
            // Cancel leaves the server's program unchanged.
            Assert.Equal("Open Body", app.Server.Data.Programs.ProgramOf(user).Program.Name);
        }

        [Fact]
        public async Task Preferences_are_saved_and_shown_again()
        {
            var (device, user) = await LogIn("prefs@example.com");
            var screen = OpenPreferences(device);
            // Save stays disabled until something on the tab changes. PG is checked by default.
            Assert.Contains("btnSettingSave Button \"Save\" (disabled)", screen);
            Assert.Contains("cbPg CheckBox [x] \"PG\"", screen);

            // Tapping R moves the rating from PG to R. The later taps turn on metric and low web
            // bandwidth and turn off promotion mail.
            device.Tap("cbR");
            device.Tap("cbMetric");
            device.Tap("cbForceWebBandwidth");
            device.Tap("cbEmailPromotions");
            device.Tap("tvHrMinValue");
            // The number picker "np" takes 100 as the lower heart rate zone, and OK confirms it.
            device.Type("np", "100");
            device.Tap("OK");
            device.Tap("btnSettingSave");
            app.Wait("toast: Settings saved");

            var prefs = app.Server.Data.Programs.PreferencesOf(user);
            // Unchecking promotions is stored as a marketing mail restriction, and R is stored as
            // PgRating false.
            Assert.Equal((false, true, true, true, 100), (prefs.PgRating, user.IsMeasurementMetric, prefs.LowBandwithWeb, prefs.HasMarketingMailRestriction, user.ZoneLower));
            // The preferences tab is reopened and reloaded, to show that the saved values come
            // back.
            device.Tap("btnPref");
            screen = app.Wait("tv_loading", false);
            Assert.StartsWith("== PreferencesView", screen);
            Assert.Contains("cbR CheckBox [x] \"R\"", screen);
            Assert.Contains("cbMetric CheckBox [x] \"Metric\"", screen);
            Assert.Contains("cbForceWebBandwidth CheckBox [x] \"On the web\"", screen);
            Assert.Contains("cbEmailPromotions CheckBox [ ] \"Promotions\"", screen);
            Assert.Contains("tvHrMinValue TextView \"100 bpm\"", screen);
        }

        [Fact]
        public async Task Reminders_turned_on_put_the_programs_workouts_from_today_in_the_calendar()
        {
            var (device, user) = await LogIn("reminders@example.com");
            OpenPreferences(device);
            device.Tap("cbReminder");
            device.Tap("btnSettingSave");
            app.Wait("toast: Settings saved");
            // The dashboard's start syncs the calendar with the program's reminder data.
            device.Tap("llSideMenu 0");

            // This is the calendar plugin the host uses, and the test expects exactly one calendar
            // in it.
            var calendars = Plugin.Calendars.CrossCalendars.Current;
            var calendar = (await calendars.GetCalendarsAsync()).Single();
            // The expected events cover today and the next six days. Each date's week is 1 plus
            // its days since this week's Sunday, divided by 7. Its day is the date's DayOfWeek. If
            // today is Wednesday, Sunday was 3 days back, so Wednesday through Saturday fall in
            // week 1 and the next Sunday (7 days after) falls in week 2, day 0.
            var expected = Enumerable.Range(0, 7).Select(d => DateTime.Today.AddDays(d))
                .SelectMany(date => Day(user, 1 + (date - DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek)).Days / 7, (int)date.DayOfWeek).Select(name => name + " " + date.ToString("MM-dd")));
            // The sync answers from Task.Run: the events once all are there.
            SpinWait.SpinUntil(() => calendars.GetEventsAsync(calendar, DateTime.Today.AddDays(-7), DateTime.Today.AddDays(7)).Result.Count == expected.Count(), TimeSpan.FromSeconds(15));
            var events = await calendars.GetEventsAsync(calendar, DateTime.Today.AddDays(-7), DateTime.Today.AddDays(7));
            // The events must match in order as well as in content, by name and by month-day.
            Assert.Equal(expected, events.Select(e => e.Name + " " + e.Start.ToString("MM-dd")));
        }
    }
}
