using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenveTro.MVVM.Models;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// What the custom and live workout sessions share: the heart rates the screen reports
    /// (averages of eight readings), the calories it adds up, saving progress and ending the session.
    /// </summary>
    public abstract class WorkoutSessionViewModel : BaseViewModel
    {
        public ObservableCollection<HeartRateModel> HeartRates { get; } = new ObservableCollection<HeartRateModel>();

        public double TotalCaloriesBurned { get; set; }

        /// <summary>Seconds the session has run.</summary>
        protected abstract int ElapsedSeconds { get; }

        public void UpdateHeartRate(int heartRate)
        {
            lock (HeartRates)
                HeartRates.Add(new HeartRateModel { Value = heartRate });
        }

        /// <summary>Copies the progress onto the workout in progress and stores its resume record again.</summary>
        public void SaveWorkoutData()
        {
            Fill(SessionContext.CachedWorkout, HeartRates, ElapsedSeconds, TotalCaloriesBurned);
            if (SessionContext.SavedWorkout != null)
                DBService.InsertUpdateItem(SessionContext.SavedWorkout);
        }

        /// <summary>
        /// Finishes the workout in progress with the given totals: a live one when category is
        /// WorkoutCategory.Live. It earns pointsWithHrm when heart rates were read, else
        /// pointsWithoutHrm (shown offline; the service decides when logging). The resume record is
        /// deleted.
        /// </summary>
        public void EndWorkoutSession(IEnumerable<HeartRateModel> heartRates, int duration, double caloriesBurned, int category, int pointsWithoutHrm, int pointsWithHrm)
        {
            var workout = SessionContext.CachedWorkout;
            Fill(workout, heartRates, duration, caloriesBurned);
            workout.IsLiveWorkout = category == (int)WorkoutCategory.Live;
            SessionContext.WithoutHRM = string.IsNullOrEmpty(workout.HeartRates);
            workout.PointsEarned = SessionContext.WithoutHRM ? pointsWithoutHrm : pointsWithHrm;
            if (SessionContext.SavedWorkout != null)
                DBService.DeleteItem(SessionContext.SavedWorkout);
            SessionContext.SavedWorkout = null;
        }

        /// <summary>Opens the rating of the ended workout.</summary>
        public IMvxCommand EndWorkoutSessionCommand => new MvxCommand(() => NavigationService.Navigate<RateWorkoutViewModel>());

        private static void Fill(Database.WorkoutsCache workout, IEnumerable<HeartRateModel> heartRates, int duration, double caloriesBurned)
        {
            if (workout == null)
                return;
            lock (heartRates)
                workout.HeartRates = string.Join(",", heartRates.Select(h => h.Value));
            workout.Duration = duration;
            workout.CaloriesBurned = caloriesBurned;
        }
    }
}
