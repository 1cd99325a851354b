namespace FenveTro.MVVM.Models
{
    /// <summary>One logged workout in the stats.</summary>
    public class WorkoutEntryModel
    {
        /// <summary>The log's id (0 is the list's summary row).</summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string FormattedCompletedOn { get; set; }
        public bool IsCustomWorkout { get; set; }
    }
}
