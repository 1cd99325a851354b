namespace FenveTro.MVVM.Enums
{
    /// <summary>The stats filters: every logged workout, the app's workouts only, custom workouts only.</summary>
    public enum WorkoutType
    {
        All = 1,
        FenveTroWorkout = 2,
        CustomWorkout = 3
    }
}
