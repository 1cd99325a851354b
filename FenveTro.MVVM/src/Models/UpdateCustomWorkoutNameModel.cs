namespace FenveTro.MVVM.Models
{
    /// <summary>Body of api/tracker/UpdateCustomWorkoutName.</summary>
    public class UpdateCustomWorkoutNameModel
    {
        /// <summary>
        /// Values are kept as given; nothing here checks the name or id.
        /// </summary>
        public UpdateCustomWorkoutNameModel(int workoutId, string name)
        {
            WorkoutId = workoutId;
            Name = name;
        }

        public int WorkoutId { get; set; }
        public string Name { get; set; }
    }
}
