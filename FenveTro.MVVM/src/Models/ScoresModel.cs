namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/tracker/scorecard: the user's points, rewards, rank and this week's effort.</summary>
    public class ScoresModel
    {
        /// <summary>Every point the user has earned.</summary>
        public int TotalPoints { get; set; }
        /// <summary>The points of the next reward level.</summary>
        public int NextRewardPoint { get; set; }
        /// <summary>A reward level reached since the scorecard was last shown, else 0.</summary>
        public int NewEarnedRewardPoint { get; set; }
        /// <summary>Calories of the workouts logged in the last seven days.</summary>
        public int CaloriesBurned { get; set; }
        /// <summary>Days with a workout in the last seven days against the weekly target, in percent (may pass 100).</summary>
        public int Consistency { get; set; }
        /// <summary>Place on the overall leaderboard of this month (1 is first).</summary>
        public int UserRank { get; set; }
        /// <summary>The share of the leaderboard at or below the user's place, in percent.</summary>
        public int RankPercentage { get; set; }
        /// <summary>The number of places on the leaderboard.</summary>
        public int RankListCount { get; set; }
    }
}
