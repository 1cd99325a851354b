using System.Collections.Generic;
using System.Globalization;

namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/tracker/leaderboard: the places by this month's points, and the user's own figures.</summary>
    public class LeaderboardResult
    {
        public int UserRank { get; set; }
        public int UserMonthlyPoints { get; set; }
        /// <summary>Points earned and not yet spent on prizes.</summary>
        public int UserRedeemablePoints { get; set; }
        public string OrganizationName { get; set; }
        public string OrganizationTypeName { get; set; }
        public List<LeaderboardEntryModel> Leaderboard { get; set; }

        public string FormattedRank => UserRank.ToString("N0", CultureInfo.InvariantCulture);
        public string FormattedUserMonthlyPoints => UserMonthlyPoints.ToString("N0", CultureInfo.InvariantCulture);
        public string FormattedUserRedeemablePoints => UserRedeemablePoints.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>One place on the leaderboard.</summary>
    public class LeaderboardEntryModel
    {
        public int Rank { get; set; }
        public string Name { get; set; }
        public int MonthlyPoints { get; set; }
        public bool IsCurrentUser { get; set; }
    }
}
