using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>The next live class; EventStartTime is local time once DashboardViewModel has read it.</summary>
    public class DashboardLiveWorkoutModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string ThumbnailUrl { get; set; }
        public DateTime EventStartTime { get; set; }
        public bool IsStarted { get; set; }
    }
}
