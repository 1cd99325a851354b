using FenveTro.MVVM.Enums;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// The workout in progress (SessionContext.SavedWorkout), kept until it ends or is left so that
    /// the dashboard can offer to resume it. VideoId is the video or live class; null for custom.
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
