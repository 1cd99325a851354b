using System.Collections.ObjectModel;
using System.Linq;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// One week of the user's program: its seven days (Sunday = 0), each with its workouts, and
    /// the same workouts in one list ordered by day, with a "DAY OFF" row (Id 0, no VideoId or
    /// WorkoutId) for each empty day. The list is what a save sends.
    /// </summary>
    public class UserProgramWeeks
    {
        public int Id { get; set; }
        public int WeekNumber { get; set; }
        public string WeekAsString { get; set; }
        public bool IsPassed { get; set; }
        public bool IsCurrent { get; set; }
        public ObservableCollection<UserProgramDays> UserProgramDays { get; set; }
        public ObservableCollection<UserProgramVideos> UserProgramVideosList { get; set; }

        /// <summary>Adds the workout to its day (DayNumber), in place of the day's "DAY OFF" row.</summary>
        public void AddWorkout(UserProgramVideos workout)
        {
            var dayOff = UserProgramVideosList.FirstOrDefault(v => v.DayNumber == workout.DayNumber && IsDayOff(v));
            if (dayOff != null)
                UserProgramVideosList.Remove(dayOff);
            Insert(workout);
            UserProgramDays?.FirstOrDefault(d => d.DayNumber == workout.DayNumber)?.UserProgramVideos?.Add(workout);
        }

        /// <summary>Takes the workout off the week; a day left empty gets a "DAY OFF" row.</summary>
        public void RemoveWorkout(UserProgramVideos workout)
        {
            if (!UserProgramVideosList.Remove(workout))
                return;
            var day = UserProgramDays?.FirstOrDefault(d => d.DayNumber == workout.DayNumber);
            var inDay = day?.UserProgramVideos?.FirstOrDefault(v => v == workout || (workout.Id != 0 && v.Id == workout.Id));
            if (inDay != null)
                day.UserProgramVideos.Remove(inDay);
            if (UserProgramVideosList.All(v => v.DayNumber != workout.DayNumber))
                Insert(new UserProgramVideos
                {
                    DayNumber = workout.DayNumber,
                    UserProgramWeekId = Id,
                    VideoName = "DAY OFF",
                    CreatedOn = workout.CreatedOn,
                    CompletionStatus = WorkoutCompletionStatusEnum.NotStarted,
                    UserProgramDays = day ?? workout.UserProgramDays
                });
        }

        public static bool IsDayOff(UserProgramVideos row) => row.Id == 0 && row.VideoId == null && row.WorkoutId == null;

        private void Insert(UserProgramVideos row)
        {
            var next = UserProgramVideosList.FirstOrDefault(v => v.DayNumber > row.DayNumber);
            UserProgramVideosList.Insert(next == null ? UserProgramVideosList.Count : UserProgramVideosList.IndexOf(next), row);
        }
    }
}
