using System;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// A workout done on this device, as the session screens fill it and the summary logs it
    /// (SessionContext.CachedWorkout). A row is stored only when logging it failed, so that the
    /// resume sync can send it later. VideoId is null for a custom workout; HeartRates holds the
    /// averaged readings as comma-separated bpm values.
    /// </summary>
    public class WorkoutsCache : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public DateTime StartTime { get; set; }
        public int? VideoId { get; set; }
        public int? UserProgramVideoId { get; set; }
        public string Name { get; set; }
        public int? WorkoutTypeId { get; set; }
        public bool IsLiveWorkout { get; set; }
        /// <summary>Seconds worked out.</summary>
        public int Duration { get; set; }
        public double CaloriesBurned { get; set; }
        public string HeartRates { get; set; }
        public int Rating { get; set; }
        public int PointsEarned { get; set; }
        /// <summary>Where the workout was started: 0 dashboard, 1 my program, else workouts.</summary>
        public int PreviousSection { get; set; }
    }
}
