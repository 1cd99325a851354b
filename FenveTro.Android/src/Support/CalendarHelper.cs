/*
 * Keeps the device calendar in step with the user's workout program by turning each program
 * workout into one device event that spans its whole start day. For each event, a local
 * CalendarEvent row stores the device event id together with the workout's week, day and video id.
 * The chosen calendar is saved as DefaultCalendar rows, and the methods here read the last row
 * returned. SelectDefaultCalendar asks the user to pick a calendar when no stored id matches an
 * editable device calendar. Program data comes from the view model passed in, storage from the
 * IDatabaseService resolved through MvvmCross, and the activity hosts dialogs and toasts. The
 * sync, add and per-video delete paths pair each device change with a matching change to the local
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Icu.Text;
using Android.Widget;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using Plugin.Calendars;
using Calendar = Plugin.Calendars.Abstractions.Calendar;
using PluginCalendarEvent = Plugin.Calendars.Abstractions.CalendarEvent;

namespace FenveTro.Android.Support
{
    public class CalendarHelper
    {
        /// <summary>
        /// Source of the user's program; GetUserProgramForCalendarReminder supplies the weeks and
        /// workouts that become events.
        /// </summary>
        readonly BaseViewModel viewModel;

        IDatabaseService DBService { get; set; }

        /// <summary>
        /// Cached external id of the chosen calendar. Methods that read DefaultCalendar overwrite
        /// it with the last stored row. It stays at its previous value, empty at first, when no row
        /// exists, and AddWorkoutFromProgramToCalendar treats empty as "no choice yet".
        /// </summary>
        string defaultCalendarId = "";

        /// <summary>
        /// Activity used as the context for the picker dialog and the toasts.
        /// </summary>
        readonly Activity context;
        public WorkoutsWeekPopupViewModel vm;


        public CalendarHelper(BaseViewModel viewModel, Activity context)
        {
            this.viewModel = viewModel;
            // Resolved once here and reused by every method except DeleteCalendarEventTagFromDB,
            // which resolves its own instance.
            DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();
            this.context = context;
        }

        /// <summary>
        /// Finds the calendar to write to and then fills it with the whole program. Without
        /// calendar access it does nothing.
        /// </summary>
        public async Task SelectDefaultCalendar()
        {
            if (SessionContext.CanAccessCalendar)
            {
                // Every device calendar the plugin reports is considered, and the stored choice is
                // then matched against the editable ones only.
                var calendars = await CrossCalendars.Current.GetCalendarsAsync();
                Calendar selectedCalendar = null;
                List<Calendar> usableCalendars = new List<Calendar>();
                foreach (var calendar in calendars)
                {
                    // Read-only calendars are dropped, so the user can only pick a calendar that
                    // accepts new events.
                    if (!calendar.CanEditEvents)
                        continue;
                    usableCalendars.Add(calendar);
                }

                var allExternals = DBService.GetItems<DefaultCalendar>();
                if (allExternals.Count > 0)
                {
                    // Only the last DefaultCalendar row returned is used; earlier rows stay in the
                    // table but are ignored.
                    defaultCalendarId = allExternals[allExternals.Count - 1].CalendarId;
                }
                foreach (var usableCalendar in usableCalendars)
                {
                    // There is no break, so if several editable calendars share the stored id, the
                    // last one in the list wins.
                    if (usableCalendar.ExternalID == defaultCalendarId)
                    {
                        selectedCalendar = usableCalendar;
                    }
                }

                if (selectedCalendar == null)
                {
                    if (usableCalendars.Count != 0)
                    {
                        // Labels are built in the same order as usableCalendars, so the index the
                        // dialog reports maps straight back to a calendar.
                        var calendarsString = new string[usableCalendars.Count];
                        for (int i = 0; i < usableCalendars.Count; i++)
                        {
                            // A calendar whose name contains the fixed text here is shown by name
                            // alone. Otherwise the name and account are stacked on separate lines,
                            // or the account is shown once when both are equal, with newline
                            // padding around the label.
                            if (usableCalendars[i].Name.Contains("Amazon Cloud")) calendarsString[i] = usableCalendars[i].Name;
                            else if (usableCalendars[i].Name != usableCalendars[i].AccountName) calendarsString[i] = "\n" + usableCalendars[i].Name + "\n" + usableCalendars[i].AccountName + "\n";
                            else calendarsString[i] = "\n" + usableCalendars[i].AccountName + "\n";
                        }
                        // The callback runs when the user picks an entry. It stores the choice as
                        // a new DefaultCalendar row, which later calls read as the last row, and
                        // then adds the whole program to that calendar.
                        PopupHelper.ShowListDialogCalendar(context, "Select a Calendar Account", calendarsString, async (int index) =>
                        {
                            selectedCalendar = usableCalendars[index];
                            await DBService.InsertUpdateItemAsync(new DefaultCalendar()
                            {
                                CalendarId = selectedCalendar.ExternalID
                            });
                            // Runs only after the choice is saved, so a failure while adding
                            // events still leaves the selection stored.
                            await AddWholeProgramToCalendar(selectedCalendar);
                        });

                    }
                    else
                    {
                        // With no editable calendar, nothing is stored and no events are added.
                        Toast.MakeText(context, "No calendar account was found in this device.", ToastLength.Long).Show();
                    }
                }
                else
                {
                    // A stored choice that still matches goes straight to adding the program,
                    // without asking the user.
                    await AddWholeProgramToCalendar(selectedCalendar);
                }
            }
        }

        /// <summary>
        /// Creates one all-day-style event per program workout in the given calendar and records
        /// each one locally. The work runs inside a ContinueWith whose inner async lambda is
        /// awaited through Unwrap, so this method returns once the events exist.
        /// </summary>
        async Task AddWholeProgramToCalendar(Calendar defaultCalendar)
        {
            ProgramForReminderModel programWeeks = new ProgramForReminderModel();
            // The await on t inside the continuation rethrows any fault from loading the program.
            // Unwrap turns the continuation's Task<Task> into a single task, so the outer await
            // also waits for the event loop.
            await Task.Run(async () =>
            {
                programWeeks = await viewModel.GetUserProgramForCalendarReminder();
            }).ContinueWith(async (t) =>
            {
                await t;
                // A null program from the view model means no events are created.
                if (programWeeks != null)
                {
                    // Weeks and their videos are walked in program order, with one device event
                    // and one local row per video.
                    foreach (var week in programWeeks.UserProgramWeeks)
                    {
                        foreach (var workout in week.ProgramVideos)
                        {
                            // Only the date part of StartedOn is kept. For example, a workout
                            // starting at 14:30 gets Start at 00:00 and End at 23:59 on that same
                            // day.
                            var DT = new DateTime(workout.StartedOn.Year, workout.StartedOn.Month, workout.StartedOn.Day, 0, 0, 0, DateTimeKind.Local);

                            var calendarEvent = new PluginCalendarEvent
                            {
                                Name = workout.VideoName,
                                Description = "Get on the mat and own it!",
                                Start = DT,
                                End = DT.AddHours(23).AddMinutes(59)
                            };

                            await CrossCalendars.Current.AddOrUpdateEventAsync(defaultCalendar, calendarEvent);



                            // ExternalID is read after the add call, and that id is what later
                            // lookups and deletions use to find the device event.
                            InsertEventToDB(calendarEvent.ExternalID, DT, workout.WeekId, workout.Day, workout.Id);
                        }
                    }

                }
            }).Unwrap();
        }

        /// <summary>
        /// Reconciles the device calendar with the current program in two passes. First, stored
        /// events that no longer match any workout are removed from the device and from the local
        /// table. Then, workouts without a matching stored event get a new device event and a new
        /// row.
        /// </summary>
        public async Task SyncWorkoutsChangesInDashboard()
        {
            if (SessionContext.CanAccessCalendar)
            {
                // Stored rows are read once, before the program loads, so rows inserted in the
                // second pass are not in this list.
                var allEvents = DBService.GetItems<CalendarEvent>();
                CalendarEvent localEvent = null;

                ProgramForReminderModel programWeeks = new ProgramForReminderModel();
                // Uses the same Task.Run, ContinueWith and Unwrap chain as
                // AddWholeProgramToCalendar, so awaiting this method waits for both passes.
                await Task.Run(async () =>
                {
                    programWeeks = await viewModel.GetUserProgramForCalendarReminder();
                }).ContinueWith(async (t) =>
                {
                    await t;
                    if (programWeeks != null)
                    {
                        // No stored choice is consulted here. The target is the last editable
                        // calendar the plugin returns, or null if there is none.
                        var calendars = await CrossCalendars.Current.GetCalendarsAsync();
                        Calendar defaultCalendar = null;
                        foreach (var calendar in calendars)
                        {
                            if (!calendar.CanEditEvents)
                                continue;
                            defaultCalendar = calendar;
                        }

                        foreach (CalendarEvent localWorkout in allEvents)
                        {
                            foreach (var week in programWeeks.UserProgramWeeks)
                            {
                                foreach (var workout in week.ProgramVideos)
                                {
                                    // The condition compares the stored row's week, video id and
                                    // day with the workout's. The first workout that yields a row
                                    // ends both inner loops through the two breaks.
                                    localEvent = DBService.GetItem<CalendarEvent>(x => localWorkout.WeekId == workout.WeekId && localWorkout.UserProgramVideoId == workout.Id && localWorkout.Day == workout.Day);
                                    if (localEvent != null) break;
                                }
                                if (localEvent != null)
                                {
                                    break;
                                }
                            }
                            // When no workout matched, the device event is looked up by its stored
                            // id. The local row is deleted only if that device event was found.
                            if (localEvent == null)
                            {
                                var event2 = await CrossCalendars.Current.GetEventByIdAsync(localWorkout.EventId);
                                if (event2 != null)
                                {
                                    await CrossCalendars.Current.DeleteEventAsync(defaultCalendar, event2);
                                    await DBService.DeleteItemAsync(localWorkout);
                                }
                            }
                        }

                        // Second pass: each workout is checked against the stored rows read at the
                        // start.
                        foreach (var week in programWeeks.UserProgramWeeks)
                        {
                            foreach (var workout in week.ProgramVideos)
                            {
                                foreach (CalendarEvent localWorkout in allEvents)
                                {
                                    // Same comparison as in the first pass, here looped per
                                    // workout over the stored rows.
                                    localEvent = DBService.GetItem<CalendarEvent>(x => localWorkout.WeekId == workout.WeekId && localWorkout.UserProgramVideoId == workout.Id && localWorkout.Day == workout.Day);
                                    if (localEvent != null) break;
                                }

                                // Only workouts with no matching row get an event. It uses the
                                // same whole-day span and description and is recorded the same way
                                // as in AddWholeProgramToCalendar.
                                if (localEvent == null)
                                {
                                    var DT = new DateTime(workout.StartedOn.Year, workout.StartedOn.Month, workout.StartedOn.Day, 0, 0, 0, DateTimeKind.Local);

                                    var calendarEvent = new PluginCalendarEvent
                                    {
                                        Name = workout.VideoName,
                                        Description = "Get on the mat and own it!",
                                        Start = DT,
                                        End = DT.AddHours(23).AddMinutes(59)
                                    };

                                    await CrossCalendars.Current.AddOrUpdateEventAsync(defaultCalendar, calendarEvent);
                                    InsertEventToDB(calendarEvent.ExternalID, DT, workout.WeekId, workout.Day, workout.Id);

                                }
                            }
                        }
                    }
                }).Unwrap();
            }
        }
        /// <summary>
        /// Applies one week's edit to the calendar: removed videos lose their event and row, and
        /// added videos gain them. A null edit or missing calendar access does nothing.
        /// </summary>
        public async Task AddWorkoutFromProgramToCalendar(ProgramWeekEditModel result)
        {
            if (result == null)
                return;
            if (SessionContext.CanAccessCalendar)
            {
                // The device calendars are fetched first so the stored id can be checked against
                // the editable ones.
                var calendars = await CrossCalendars.Current.GetCalendarsAsync();
                Calendar defaultCalendar = null;

                var defaultSelectedCalendar = DBService.GetItems<DefaultCalendar>();
                if (defaultSelectedCalendar.Count != 0)
                {
                    defaultCalendarId = defaultSelectedCalendar[defaultSelectedCalendar.Count - 1].CalendarId;
                }
                // Without a stored choice, the user is asked to pick, and that path adds the whole
                // program. The edit's own added and deleted lists are not applied here.
                if (string.IsNullOrEmpty(defaultCalendarId))
                {
                    await SelectDefaultCalendar();
                }
                else
                {
                    foreach (var calendar in calendars)
                    {
                        if (!calendar.CanEditEvents)
                            continue;
                        if (calendar.ExternalID == defaultCalendarId)
                        {
                            defaultCalendar = calendar;
                        }
                    }
                    // A stored id that is no longer among the editable calendars is reported, and
                    // the user is asked to choose again.
                    if (defaultCalendar == null)
                    {
                        Toast.MakeText(context, "The previous selected calendar account was not found in the device.", ToastLength.Long).Show();
                        await SelectDefaultCalendar();
                    }
                    else
                    {
                        // Deletions run before additions. Each row is removed from the local table
                        // first, and the device event is deleted only if its stored id still
                        // resolves.
                        foreach (var deletedWorkout in result.DeletedVideoList)
                        {
                            string eventId = DeleteEventFromDb(result.Id, deletedWorkout);
                            if (eventId == null)
                                continue;
                            var event2 = await CrossCalendars.Current.GetEventByIdAsync(eventId);
                            if (event2 != null)
                                await CrossCalendars.Current.DeleteEventAsync(defaultCalendar, event2);
                        }
                        foreach (var addedWorkout in result.AddedVideoList)
                        {
                            // Only the date is kept, so each added video also spans 00:00 to 23:59
                            // of its start day.
                            var DT = addedWorkout.StartedOn;
                            DT = new DateTime(DT.Year, DT.Month, DT.Day, 0, 0, 0, DateTimeKind.Local);
                            var calendarEvent = new PluginCalendarEvent
                            {
                                Name = addedWorkout.VideoName,
                                Description = "Get on the mat and own it!",
                                Start = DT,
                                End = DT.AddHours(23).AddMinutes(59)
                            };

                            await CrossCalendars.Current.AddOrUpdateEventAsync(defaultCalendar, calendarEvent);
                            // Rows are recorded with result.Id as the week id, which is the same
                            // key DeleteEventFromDb matches on for later deletions.
                            InsertEventToDB(calendarEvent.ExternalID, DT, result.Id, addedWorkout.Day, addedWorkout.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one device event by its id from the stored calendar. Local rows are left
        /// untouched.
        /// </summary>
        private async Task RemoveEventByEventId(string selectedEventId)
        {
            if (SessionContext.CalendarPermissionGranted)
            {
                // This path is guarded by CalendarPermissionGranted rather than CanAccessCalendar.
                var calendars = await CrossCalendars.Current.GetCalendarsAsync();

                var defaultSelectedCalendar = DBService.GetItems<DefaultCalendar>();
                if (defaultSelectedCalendar.Count != 0)
                {
                    defaultCalendarId = defaultSelectedCalendar[defaultSelectedCalendar.Count - 1].CalendarId;
                }
                Calendar defaultCalendar = null;
                foreach (var calendar in calendars)
                {
                    if (!calendar.CanEditEvents)
                        continue;
                    if (calendar.ExternalID == defaultCalendarId)
                    {
                        defaultCalendar = calendar;
                    }
                }

                // Fallback: when the stored calendar is absent, the last editable calendar in the
                // plugin's list is used.
                if (defaultCalendar == null)
                {
                    foreach (var calendar in calendars)
                    {
                        if (!calendar.CanEditEvents)
                            continue;
                        defaultCalendar = calendar;
                    }
                }
                // Deletion happens only when the plugin still finds an event with this id.
                var event2 = await CrossCalendars.Current.GetEventByIdAsync(selectedEventId);
                if (event2 != null)
                    await CrossCalendars.Current.DeleteEventAsync(defaultCalendar, event2);
            }
        }

        /// <summary>
        /// Removes from the device every event whose stored start date is today or later. The local
        /// rows themselves are kept.
        /// </summary>
        public async Task RemoveCalendarEventsFromCurrentDate()
        {
            if (SessionContext.CalendarPermissionGranted)
            {
                var allDBEvents = GetDBEventsFromCurrentDay();
                // Null comes back when the local table is empty, so nothing is attempted.
                if (allDBEvents != null)
                {
                    foreach (var calendarItem in allDBEvents)
                    {
                        // Events are removed one at a time, and each call repeats the calendar
                        // lookup.
                        await RemoveEventByEventId(calendarItem.EventId);
                    }
                }
            }
        }
        /// <summary>
        /// Formats a millisecond epoch time as day/month/year with a 12-hour clock and an AM/PM
        /// marker, using the ICU calendar's default time zone.
        /// </summary>
        public string getDate(long milliSeconds)
        {
            var formatter = new SimpleDateFormat("dd/MM/yyyy hh:mm:ss a");

            global::Android.Icu.Util.Calendar calendar = global::Android.Icu.Util.Calendar.Instance;
            calendar.TimeInMillis = milliSeconds;
            return formatter.Format(calendar.Time);
        }

        /// <summary>
        /// Clears what this helper created from now on. It reads the target calendar's events for
        /// the next year, wipes both local tables, deletes device events that carry the program
        /// description, and blanks the stored calendar tag.
        /// </summary>
        public async Task RemoveAllCalendarEventsFromStartingToday()
        {
            if (SessionContext.CalendarPermissionGranted)
            {
                var calendars = await CrossCalendars.Current.GetCalendarsAsync();

                var defaultSelectedCalendar = DBService.GetItems<DefaultCalendar>();
                if (defaultSelectedCalendar.Count != 0)
                {
                    defaultCalendarId = defaultSelectedCalendar[defaultSelectedCalendar.Count - 1].CalendarId;
                }
                Calendar defaultCalendar = null;
                foreach (var calendar in calendars)
                {
                    if (!calendar.CanEditEvents)
                        continue;
                    if (calendar.ExternalID == defaultCalendarId)
                    {
                        defaultCalendar = calendar;
                    }
                }

                if (defaultCalendar == null)
                {
                    foreach (var calendar in calendars)
                    {
                        if (!calendar.CanEditEvents)
                            continue;
                        defaultCalendar = calendar;
                    }
                }
                if (defaultCalendar != null)
                {
                    // Events are fetched before the local tables are wiped. The description check
                    // below, not the local rows, decides which device events are deleted.
                    var events = await CrossCalendars.Current.GetEventsAsync(defaultCalendar, DateTime.Now, DateTime.Now.AddYears(1));
                    // Both the event rows and every stored calendar choice are removed.
                    DBService.DeleteItems<CalendarEvent>();
                    DBService.DeleteItems<DefaultCalendar>();


                    // Only events whose description exactly equals the text given to every event
                    // created here are deleted; other entries in the calendar remain.
                    foreach (PluginCalendarEvent calendarEvent in events)
                        if (calendarEvent.Description == "Get on the mat and own it!")
                            await CrossCalendars.Current.DeleteEventAsync(defaultCalendar, calendarEvent);

                    // Runs after the device deletions, so the tag is blanked once the events are
                    // gone.
                    DeleteCalendarEventTagFromDB();
                }
            }
        }

        /// <summary>
        /// Looks up the stored row by week id and video id only, without comparing the day. It
        /// deletes that row and returns its device event id, or null when calendar access is off or
        /// no row matches.
        /// </summary>
        string DeleteEventFromDb(int weekId, ProgramAlterWeekVideoModel deletedWorkout)
        {
            if (SessionContext.CanAccessCalendar)
            {
                CalendarEvent calEvent = DBService.GetItem<CalendarEvent>(x => x.WeekId == weekId && x.UserProgramVideoId == deletedWorkout.Id);
                if (calEvent != null)
                {
                    // The id is copied before the row is deleted so the caller can still remove
                    // the device event.
                    var id = calEvent.EventId;
                    DBService.DeleteItem<CalendarEvent>(calEvent);
                    return id;
                }
            }
            return null;
        }
        /// <summary>
        /// Writes one row that links a device event id to a workout. Nothing is stored without
        /// calendar access.
        /// </summary>
        void InsertEventToDB(string eventId, DateTime startDate, int WeekId, int Day, int Id)
        {
            if (SessionContext.CanAccessCalendar)
            {
                // TimeStamp records when the row was written, not when the workout starts.
                DBService.InsertUpdateItem(new CalendarEvent
                {
                    EventId = eventId,
                    StartDate = startDate,
                    TimeStamp = DateTime.Now,
                    UserProgramVideoId = Id,
                    WeekId = WeekId,
                    Day = Day
                });
            }
        }
        /// <summary>
        /// Maps every stored row to a model holding its event id and dates, in table order and
        /// without any permission check.
        /// </summary>
        public List<CalendarEventModel> GetProgramEventsFromDB()
        {
            List<CalendarEventModel> events = new List<CalendarEventModel>();
            var events2 = DBService.GetItems<CalendarEvent>();
            foreach (CalendarEvent item in events2)
            {
                events.Add(new CalendarEventModel()
                {
                    EventId = item.EventId,
                    StartDate = item.StartDate,
                    TimeStamp = item.TimeStamp
                });
            }
            return events;
        }
        public void DeleteEventsFromDB()
        {
            if (SessionContext.CanAccessCalendar)
                DBService.DeleteItems<CalendarEvent>();
        }

        /// <summary>
        /// Blanks CalendarEventTag on the stored ETag row, if one exists, and saves the row back.
        /// </summary>
        void DeleteCalendarEventTagFromDB()
        {
            if (SessionContext.CalendarPermissionGranted)
            {
                var DBService = Mvx.IoCProvider.Resolve<IDatabaseService>();
                var DBETagRecord = DBService.GetItem<ETag>();
                if (DBETagRecord != null)
                {
                    DBETagRecord.CalendarEventTag = string.Empty;
                    DBService.InsertUpdateItem(DBETagRecord);
                }
            }
        }

        /// <summary>
        /// Returns stored events that start today or later, ordered by start date. It returns null
        /// when the table is empty, but an empty list when every row is in the past.
        /// </summary>
        List<CalendarEventModel> GetDBEventsFromCurrentDay()
        {
            List<CalendarEventModel> events = new List<CalendarEventModel>();
            var events2 = DBService.GetItems<CalendarEvent>().OrderBy(r => r.StartDate).ToList();
            if (events2.Count == 0)
                return null;
            foreach (CalendarEvent item in events2)
            {
                // Only dates are compared, so an event stored for 00:00 today is still returned
                // later in the day.
                if (item.StartDate.Date >= DateTime.Now.Date)
                    events.Add(new CalendarEventModel()
                    {
                        EventId = item.EventId,
                        StartDate = item.StartDate,
                        TimeStamp = item.TimeStamp
                    });
            }
            return events;
        }
    }
}
