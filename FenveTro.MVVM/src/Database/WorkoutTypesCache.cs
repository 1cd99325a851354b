namespace FenveTro.MVVM.Database
{
    /// <summary>A custom workout type the user can name a custom workout after (SessionContext.CachedWorkoutTypes).</summary>
    public class WorkoutTypesCache
    {
        public int TypeId { get; set; }
        public string Name { get; set; }
    }
}
