using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/tracker/overallstats; Filter is the filter it was asked with.</summary>
    public class StatsModel
    {
        public int Filter { get; set; }
        public WorkoutAllStatsModel WorkoutAllStats { get; set; }
        public ObservableCollection<WorkoutEntryModel> WorkoutEntries { get; set; }
    }

    /// <summary>The user's totals over all workouts.</summary>
    public class WorkoutAllStatsModel
    {
        public DateTime MemberSince { get; set; }
        public string FormattedMemberSince => MemberSince.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        public int TotalWorkouts { get; set; }
        public double TotalHours { get; set; }
        public List<WeeklyDataModel> WeeklyCaloriesBurned { get; set; }
        public List<WeeklyDataModel> WeeklyAvgHeartRate { get; set; }
        public List<WeeklyDataModel> WeeklyRatings { get; set; }
    }

    /// <summary>One week's value; Week counts the weeks since the user joined ("0" is the first).</summary>
    public class WeeklyDataModel
    {
        public string Week { get; set; }
        public double Data { get; set; }
    }
}
