using System;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>A custom workout session; the screen counts Duration up once a second.</summary>
    public class CustomWorkoutSessionViewModel : WorkoutSessionViewModel
    {
        private int duration;

        /// <summary>Seconds the session has run (FormattedDuration shows them as hh:mm:ss).</summary>
        public int Duration
        {
            get => duration;
            set
            {
                duration = value;
                RaisePropertyChanged(() => Duration);
                RaisePropertyChanged(() => FormattedDuration);
            }
        }

        public string FormattedDuration => TimeSpan.FromSeconds(Duration).ToString(@"hh\:mm\:ss");

        protected override int ElapsedSeconds => Duration;
    }
}
