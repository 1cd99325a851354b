/*
 * Calendar contract for workouts: create an event by name and start time with an optional alarm,
 * remove one by its id, add or remove a whole program or add one edited workout, and clear events
 * from today onward.
 */
using System;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.Services
{
    public interface IEventManager
    {
        void CreateEventManager();
        bool CreateNewEvent(string workoutName, DateTime startDate, bool hasAlarm = false);
        bool RemoveEventByEventId(string eventID);
        void AddWholeProgramToCalendar(ProgramForReminderModel programForReminderModel);
        void AddWorkoutFromProgramToCalendar(ProgramWeekEditModel result);        
        void RemoveWholeProgramFromCalendar();        
        void RemoveCalendarEventsFromCurrentDate();
        void RemoveAllCalendarEventsFromStartingToday();

        void SyncWorkoutsChangesInDashboard(ProgramForReminderModel programForReminderModel);
    }
}
