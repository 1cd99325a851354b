// Stand-in for Plugin.Calendars (Plugin.Calendars, .Abstractions): the device's calendars kept in memory. There is one
// local calendar; events are added, updated, found by id or date range and deleted for real, and callers get copies
// as they would from the device's calendar store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        public static ICalendars Current { get; } = new MemoryCalendars();

        sealed class MemoryCalendars : ICalendars
        {
            /// <summary>
            /// One fixed, editable calendar, where the plugin lists the device's calendars.
            /// GetCalendarsAsync therefore never changes, and AddOrUpdateEventAsync accepts only
            /// this calendar.
            /// </summary>
            readonly Calendar local = new Calendar { ExternalID = "1", Name = "Calendar", AccountName = "Device", CanEditEvents = true };
            /// <summary>
            /// Events live only in this dictionary, unlike events in the device's calendar store.
            /// They are lost when the process ends, and an event added outside this process is
            /// never seen.
            /// </summary>
            readonly Dictionary<string, (string CalendarId, CalendarEvent Event)> events = new Dictionary<string, (string, CalendarEvent)>();
            int lastId;

            public Task<IList<Calendar>> GetCalendarsAsync() => Task.FromResult<IList<Calendar>>(new List<Calendar> { local.Copy() });

            public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
            {
                lock (events)
                    return Task.FromResult<IList<CalendarEvent>>(events.Values
                        .Where(e => e.CalendarId == calendar.ExternalID && e.Event.Start < end && e.Event.End > start)
                        .OrderBy(e => e.Event.Start).Select(e => e.Event.Copy()).ToList());
            }

            public Task<CalendarEvent> GetEventByIdAsync(string externalId)
            {
                lock (events)
                    return Task.FromResult(externalId != null && events.TryGetValue(externalId, out var e) ? e.Event.Copy() : null);
            }

            /// <summary>Adds the event (giving it an ExternalID) or, when it has one, replaces the stored event.</summary>
            public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
            {
                if (calendar?.ExternalID != local.ExternalID)
                    return Task.FromException(new ArgumentException("Specified calendar not found on device"));
                if (calendarEvent.End < calendarEvent.Start)
                    return Task.FromException(new ArgumentException("End time is before start time"));
                lock (events)
                {
                    if (calendarEvent.ExternalID == null)
                        calendarEvent.ExternalID = (++lastId).ToString();
                    else if (!events.ContainsKey(calendarEvent.ExternalID))
                        return Task.FromException(new ArgumentException("Specified calendar event not found on device"));
                    events[calendarEvent.ExternalID] = (calendar.ExternalID, calendarEvent.Copy());
                }
                return Task.CompletedTask;
            }

            /// <summary>Deletes the calendar's event; false when it has no such event.</summary>
            public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
            {
                if (calendar == null)
                    return Task.FromException<bool>(new ArgumentNullException(nameof(calendar)));
                lock (events)
                    return Task.FromResult(calendarEvent.ExternalID != null && events.TryGetValue(calendarEvent.ExternalID, out var e)
                        && e.CalendarId == calendar.ExternalID && events.Remove(calendarEvent.ExternalID));
            }
        }
    }
}

namespace Plugin.Calendars.Abstractions
{
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();

        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);

        Task<CalendarEvent> GetEventByIdAsync(string externalId);

        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);

        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }

    public class Calendar
    {
        public string ExternalID { get; set; }

        public string Name { get; set; }

        public string AccountName { get; set; }

        public bool CanEditEvents { get; set; }

        internal Calendar Copy() => (Calendar)MemberwiseClone();
    }

    public class CalendarEvent
    {
        public string ExternalID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        internal CalendarEvent Copy() => (CalendarEvent)MemberwiseClone();
    }
}
