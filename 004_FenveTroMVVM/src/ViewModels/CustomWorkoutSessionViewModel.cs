namespace FenveTro.MVVM.ViewModels
{
    /// <summary>A custom workout session; the screen counts Duration up once a second.</summary>
    public class CustomWorkoutSessionViewModel : WorkoutSessionViewModel
    {
        public int Duration { get; set; }

        protected override int ElapsedSeconds => Duration;
    }
}
