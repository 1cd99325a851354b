using System.Runtime.CompilerServices;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.ViewModels
{
    internal delegate void TimerCallback(object? state);

    /// <summary>The scorecard: the user's points, reward levels, rank and this week's effort.</summary>
    public class ScoreCardViewModel : BaseViewModel
    {
        private ScoresModel scores;

        public ScoresModel Scores
        {
            get => scores;
            set => SetProperty(ref scores, value);
        }

        /// <summary>Loads Scores; a failed call sets HasException and keeps them. Blocks until the service answers.</summary>
        public void GetPoints()
        {
            HasException = !TrackerCalls.Send("api/tracker/scorecard", null, out ScoresModel result, out _);
            if (!HasException)
                Scores = result;
        }

        /// <summary>The ordinal suffix of a rank: "st" for 1, 21 ..., "nd", "rd", and "th" for 11 to 13 and the rest.</summary>
        public string GetRankOrdinal(int rank)
        {
            // For example, 112 gives "th" via 112 % 100 = 12, 101 gives "st", and 0 or negative
            // ranks fall through to "th".
            if (rank % 100 >= 11 && rank % 100 <= 13)
                return "th";
            switch (rank % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }
    }
}
