using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Rates the finished workout (1 to 5), before its summary.</summary>
    public class RateWorkoutViewModel : BaseViewModel
    {
        public int Rating { get; set; }

        /// <summary>Keeps Rating on the finished workout; it is logged with it.</summary>
        public void RateWorkout()
        {
            if (SessionContext.CachedWorkout != null)
                SessionContext.CachedWorkout.Rating = Rating;
        }

        public IMvxCommand ShowSummaryCommand => new MvxCommand(() => NavigationService.Navigate<WorkoutSummaryViewModel>());
    }
}
