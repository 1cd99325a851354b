using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The leaderboard of this month's points, overall or within the user's organization.</summary>
    public class LeaderboardViewModel : BaseViewModel
    {
        private LeaderboardResult lbResult;

        public LeaderboardResult LbResult
        {
            get => lbResult;
            set => SetProperty(ref lbResult, value);
        }

        /// <summary>The user's organization, empty when none; offered as a leaderboard of its own.</summary>
        public string OrganizationName => LbResult?.OrganizationName;

        /// <summary>The kind of the user's organization; every organization of that kind together is offered as a leaderboard.</summary>
        public string OrganizationTypeName => LbResult?.OrganizationTypeName;

        public IMvxCommand ShowPrizesCommand => ShowPrizesBaseCommand;

        /// <summary>
        /// Loads LbResult: everyone, the user's organization, or every organization of its kind.
        /// A failed call sets HasException and keeps LbResult. Blocks until the service answers.
        /// </summary>
        public void GetLeaderboard(bool organization, bool organizationType)
        {
            HasException = !TrackerCalls.Send($"api/tracker/leaderboard?organization={organization}&organizationType={organizationType}", null, out LeaderboardResult result, out _);
            if (!HasException)
                LbResult = result;
        }
    }
}
