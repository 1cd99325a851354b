namespace FenveTro.MVVM.Enums
{
    /// <summary>Kind of an unfinished workout: a video (next up), a custom or a live workout.</summary>
    public enum WorkoutTypes
    {
        NextUp = 0,
        Custom = 1,
        Live = 2
    }
}
