namespace FenveTro.MVVM.Models
{
    /// <summary>Difficulty of a workout video (VideoResult.Difficulty); 0 means none or no filter.</summary>
    public enum DifficultyModality
    {
        Limited = 1,
        Beginner = 2,
        Intermediate = 3,
        Advanced = 4,
        Extreme = 5
    }
}
