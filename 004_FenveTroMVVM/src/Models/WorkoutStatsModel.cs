namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/tracker/workoutstats: the stats of one logged workout.</summary>
    public class WorkoutStatsModel
    {
    }
}
