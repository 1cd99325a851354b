namespace FenveTro.MVVM.Models
{
    /// <summary>A program the user can switch to.</summary>
    public class DefaultWorkoutProgramModel
    {
    }
}
