using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// The answer of api/dashboard/getdashboard: the tiles and the order (TilesOrdinal, tile numbers)
    /// to show them in, the program's state, the user's points and rank, and the prompts to show once.
    /// </summary>
    public class DashboardResult
    {
        public List<int> TilesOrdinal { get; set; }
        public List<DashboardTileModel> Tiles { get; set; }

        /// <summary>The program's video the user has not watched yet; the TV tile plays it first.</summary>
        public IntroVideoModel PreRequisite { get; set; }

        public string GiftSubscriptionMessage { get; set; }
        public string GrouponSubscriptionMessage { get; set; }
        public ProgramCompletionInfo ProgramCompletion { get; set; }

        /// <summary>Points just earned for a completed program week; sent once.</summary>
        public ProgramCompletionBonusModel ProgramCompletionBonus { get; set; }

        public ScorecardInformationModel ScorecardInformation { get; set; }

        /// <summary>True when the service wants the user asked to rate the app.</summary>
        public bool ShowRatePopup { get; set; }
    }

    public class ProgramCompletionBonusModel
    {
        public int Score { get; set; }
        public string Message { get; set; }
    }

    public class ScorecardInformationModel
    {
        public int TotalPoints { get; set; }
        public int Rank { get; set; }
        public int TotalNumberOfSubscribers { get; set; }
    }
}
