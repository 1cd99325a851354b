using FenveTro.MVVM.Enums;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// A workout the user left before finishing it; the dashboard offers to resume it. VideoId is
    /// the video (or live workout) id, UserProgramVideoId the program entry of a next-up workout,
    /// PreviousSection the screen the workout was opened from (0 dashboard, 1 My Program).
    /// </summary>
    public class UnfinishedWorkout : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public WorkoutTypes WorkoutType { get; set; }
        public int? VideoId { get; set; }
        public int? UserProgramVideoId { get; set; }
        public int PreviousSection { get; set; }
    }
}
