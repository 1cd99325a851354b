namespace FenveTro.MVVM.Models
{
    /// <summary>One logged workout in the stats.</summary>
    public class WorkoutEntryModel
    {
        public bool IsCustomWorkout { get; set; }
    }
}
