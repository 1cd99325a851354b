using System;
using System.Collections.Generic;
using System.Linq;

namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/tracker/workoutstats: the stats of one logged workout.</summary>
    public class WorkoutStatsModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsCustomWorkout { get; set; }
        public string FormattedCompletedOn { get; set; }
        /// <summary>In seconds.</summary>
        public int Duration { get; set; }
        public int CaloriesBurned { get; set; }
        public int? AvgHeartRate { get; set; }
        public int? PercentInZone { get; set; }
        public int? AboveZone { get; set; }
        public int? BelowZone { get; set; }
        public int? PercentCompleted { get; set; }
        public int Points { get; set; }
        public int BonusPoints { get; set; }
        /// <summary>The heart rate samples of the workout.</summary>
        public List<WorkoutStatsDetailModel> WorkoutDetails { get; set; }

        /// <summary>"m:ss", or "h:mm:ss" from one hour on.</summary>
        public string FormatDuration(int seconds)
        {
            var time = TimeSpan.FromSeconds(seconds);
            return time.TotalHours >= 1 ? $"{(int)time.TotalHours}:{time:mm\\:ss}" : $"{time.Minutes}:{time:ss}";
        }

        /// <summary>Minutes from the first heart rate sample to the given time.</summary>
        public double CalculateDurationForHeartRate(DateTime time)
        {
            return WorkoutDetails == null || WorkoutDetails.Count == 0 ? 0 : (time - WorkoutDetails.Min(d => d.Time)).TotalMinutes;
        }
    }

    /// <summary>One heart rate sample of a logged workout.</summary>
    public class WorkoutStatsDetailModel
    {
        public DateTime Time { get; set; }
        public int HeartRate { get; set; }
    }
}
