namespace FenveTro.MVVM.Models
{
    /// <summary>Kind of workout a session screen ends (the category argument of EndWorkoutSession).</summary>
    public enum WorkoutCategory
    {
        Video = 0,
        Custom = 1,
        Live = 2
    }

    /// <summary>Values of SecurityContext.Gender.</summary>
    public enum UserGender
    {
        Male = 0,
        Female = 1
    }
}
