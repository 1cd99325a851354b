namespace FenveTro.MVVM.Enums;

/// <summary>The kind of workout an UnfinishedWorkout row resumes.</summary>
public enum WorkoutTypes
{
    NextUp,
    Custom,
    Live,
}
