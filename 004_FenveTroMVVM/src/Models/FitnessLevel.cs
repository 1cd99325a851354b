namespace FenveTro.MVVM.Models
{
    /// <summary>A fitness level the profile offers.</summary>
    public class FitnessLevel
    {
    }
}
