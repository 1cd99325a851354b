/*
 * Turns a cached workout into the figures of its summary screen. From splits the comma-separated
 * heart rate readings, then sorts each one against the signed-in user's target zone, using the
 * Constants defaults for any bound SecurityContext lacks. It formats the duration as hh:mm:ss and
 * copies calories, points, rating and section across unchanged.
 */
using System;
using System.Linq;
using FenveTro.MVVM.Database;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// What the summary shows of a finished workout. The zones are whole percentages of the heart
    /// rate readings below, inside and above the user's target zone; they and AvgHeartRate are null
    /// without readings.
    /// </summary>
    public class WorkoutSummaryModel
    {
        public string Name { get; set; }
        public string FormattedTotalTime { get; set; }
        public int? AvgHeartRate { get; set; }
        public int? TimeInZone { get; set; }
        public int? BelowZone { get; set; }
        public int? AboveZone { get; set; }
        public int? CaloriesBurned { get; set; }
        public int PointsEarned { get; set; }
        public int Rating { get; set; }
        public int PreviousSection { get; set; }

        public static WorkoutSummaryModel From(WorkoutsCache workout)
        {
            // Null or empty HeartRates gives an empty list. Any entry that is not a whole number
            // makes int.Parse throw.
            var rates = (workout.HeartRates ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            var lower = SecurityContext.TargetHRZoneLB ?? Constants.Constants.Defaults.TargetZoneLB;
            var upper = SecurityContext.TargetHRZoneUB ?? Constants.Constants.Defaults.TargetZoneUB;
            // Each zone is rounded on its own, so the three need not sum to 100. For example,
            // readings 100, 130 and 170 in a 120–160 zone give 33, 33 and 33.
            int? Percent(Func<int, bool> inRange) => rates.Count == 0 ? null : (int)Math.Round(100.0 * rates.Count(inRange) / rates.Count);
            // The lower bound counts as in the zone and the upper bound as above it.
            return new WorkoutSummaryModel
            {
                Name = workout.Name,
                FormattedTotalTime = TimeSpan.FromSeconds(workout.Duration).ToString(@"hh\:mm\:ss"),
                AvgHeartRate = rates.Count == 0 ? null : (int)Math.Round(rates.Average()),
                BelowZone = Percent(r => r < lower),
                TimeInZone = Percent(r => r >= lower && r < upper),
                AboveZone = Percent(r => r >= upper),
                CaloriesBurned = (int)workout.CaloriesBurned,
                PointsEarned = workout.PointsEarned,
                Rating = workout.Rating,
                PreviousSection = workout.PreviousSection
            };
        }
    }
}
