using System;
using System.Globalization;

namespace FenveTro.MVVM.Helpers
{
    /// <summary>Input of the calorie formulas: Duration in seconds, Weight in pounds, Age in years, AvgHeartRate in bpm.</summary>
    public class CaloriesBurnedParams
    {
        public int Duration { get; set; }
        public double Weight { get; set; }
        public int Age { get; set; }
        public int AvgHeartRate { get; set; }
    }

    /// <summary>
    /// Calories burned (the Keytel heart-rate formulas, or a MET estimate without heart rate),
    /// completion percentages and weight changes for display.
    /// </summary>
    public static class CalculationHelper
    {
        private const double KgPerLb = 0.45359237;

        public static double CaloriesBurnedForMale(CaloriesBurnedParams p)
        {
            return (-55.0969 + 0.6309 * p.AvgHeartRate + 0.1988 * p.Weight * KgPerLb + 0.2017 * p.Age) / 4.184 * p.Duration / 60;
        }

        public static double CaloriesBurnedForFemale(CaloriesBurnedParams p)
        {
            return (-20.4022 + 0.4472 * p.AvgHeartRate - 0.1263 * p.Weight * KgPerLb + 0.074 * p.Age) / 4.184 * p.Duration / 60;
        }

        /// <summary>About 6 METs: kcal per minute = MET * 3.5 * kg / 200.</summary>
        public static double EstimatedCaloriesBurnedForMale(CaloriesBurnedParams p)
        {
            return 6.0 * 3.5 * p.Weight * KgPerLb / 200 * p.Duration / 60;
        }

        public static double EstimatedCaloriesBurnedForFemale(CaloriesBurnedParams p)
        {
            return 5.5 * 3.5 * p.Weight * KgPerLb / 200 * p.Duration / 60;
        }

        /// <summary>Whole percent of total that watched is, at most 100; "0" when total is not positive.</summary>
        public static string CalculateCompletedPercentage(int watched, int total)
        {
            return total <= 0 ? "0" : Math.Min(100, watched * 100 / total).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Weight lost since the start, "0" when none or unknown.</summary>
        public static string CalculateWeightLoss(double? startingWeight, double? currentWeight)
        {
            return Difference(startingWeight, currentWeight);
        }

        /// <summary>Weight gained since the start, "0" when none or unknown.</summary>
        public static string CalculateWeightGained(double? startingWeight, double? currentWeight)
        {
            return Difference(currentWeight, startingWeight);
        }

        private static string Difference(double? from, double? to)
        {
            var difference = from.HasValue && to.HasValue ? from.Value - to.Value : 0;
            return Math.Max(0, difference).ToString("0.#", CultureInfo.InvariantCulture);
        }
    }
}
