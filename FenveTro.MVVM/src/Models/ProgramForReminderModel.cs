using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    /// <summary>The user's program as the calendar reminders need it: the workouts from today on, by week.</summary>
    public class ProgramForReminderModel
    {
        public List<ReminderWeek> UserProgramWeeks { get; set; } = new List<ReminderWeek>();

        public class ReminderWeek
        {
            public int Id { get; set; }
            public int WeekNumber { get; set; }
            public List<ProgramAlterWeekVideoModel> ProgramVideos { get; set; } = new List<ProgramAlterWeekVideoModel>();
        }
    }
}
