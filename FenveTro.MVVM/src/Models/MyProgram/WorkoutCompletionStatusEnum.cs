namespace FenveTro.MVVM.Models.MyProgram;

public enum WorkoutCompletionStatusEnum
{
    /// <summary>
    /// Unspecified is 0, so a status never assigned reads as Unspecified.
    /// </summary>
    Unspecified, // Not set
    Incomplete, // No videos marked completed
    PartiallyCompleted, // Some videos marked complete
    Completed, // All videos marked completed
    Missed, // Expired video
    NotStarted,
    None,
    MissedDay,
    PartialCompletion,
    Pending,
    Skipped,
    Ready,
}
