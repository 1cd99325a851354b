/*
 * One SQLite row per downloaded item, read and written through DatabaseService; Id is local and
 * filled by sqlite-net on insert, while RemoteId together with the IsWorkoutVideo or
 * IsWeeklyGuideVideo flag tells which service item a row is.
 */
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// Media downloaded for offline use; the URLs are local file paths (relative to
    /// SessionContext.DownloadedContentBasePath) and RemoteId is the service's id.
    /// </summary>
    public class DownloadedContent : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// VideosDetailView finds a workout's row by matching this and IsWorkoutVideo, not by Id.
        /// </summary>
        public int RemoteId { get; set; }
        public string Title { get; set; }
        public string Duration { get; set; }
        public int Difficulty { get; set; }
        public bool IsWorkoutVideo { get; set; }
        public bool IsWeeklyGuideVideo { get; set; }
        public bool FavoriteForUser { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        /// <summary>
        /// Joined to DownloadedContentBasePath to play the video when offline.
        /// </summary>
        public string MobileVideoUrl { get; set; }
        public string VideoPreviewUrl { get; set; }
        public string MobileVideoPreviewUrl { get; set; }
        public bool TrialCanWatch { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool ExpCanSee { get; set; }
    }
}
