/*
 * Caches the workout video list in SQLite, one row per video and tag, and rebuilds VideoResult
 * objects from it with ToVideoResult. A video listed under three tags is three rows sharing one
 * RemoteId, each with its own Id and TagId. The local Id and the TagId stay in the cache; the
 * result carries only the service's id.
 */
using FenveTro.MVVM.Models;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// Cached workout video, stored once per tag it appears under (TagId is the service's tag id);
    /// RemoteId is the service's video id.
    /// </summary>
    public class WorkoutVideo : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int RemoteId { get; set; }
        /// <summary>
        /// Holds the service's tag id, which matches WorkoutTag.RemoteId rather than WorkoutTag.Id.
        /// </summary>
        public int TagId { get; set; }
        /// <summary>
        /// Each tag's row keeps its own copy, so updating one row leaves the same video's rows
        /// under other tags as they were.
        /// </summary>
        public bool IsFavorite { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string CreatedOn { get; set; }
        public string Duration { get; set; }
        public string PreviewDuration { get; set; }
        public int Difficulty { get; set; }
        public int Ordinal { get; set; }
        public bool PgRating { get; set; }
        public bool IsActive { get; set; }
        public bool IsWeeklyGuide { get; set; }
        public byte[] Timestamp { get; set; }
        public string VideoUrl { get; set; }
        public string MobileVideoUrl { get; set; }
        public string LowVideoUrl { get; set; }
        public string VideoPreviewUrl { get; set; }
        public string MobileVideoPreviewUrl { get; set; }
        public string LowVideoPreviewUrl { get; set; }
        public bool TrialCanWatch { get; set; }
        public bool TrialCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool ExpCanSee { get; set; }

        /// <summary>
        /// Copies every property but Id and TagId by name, with RemoteId becoming the result's Id;
        /// a property added to this class reaches VideoResult only once it is added here too.
        /// </summary>
        public VideoResult ToVideoResult()
        {
            return new VideoResult
            {
                Id = RemoteId,
                IsFavorite = IsFavorite,
                Title = Title,
                Description = Description,
                ImageUrl = ImageUrl,
                CreatedOn = CreatedOn,
                Duration = Duration,
                PreviewDuration = PreviewDuration,
                Difficulty = Difficulty,
                Ordinal = Ordinal,
                PgRating = PgRating,
                IsActive = IsActive,
                IsWeeklyGuide = IsWeeklyGuide,
                Timestamp = Timestamp,
                VideoUrl = VideoUrl,
                MobileVideoUrl = MobileVideoUrl,
                LowVideoUrl = LowVideoUrl,
                VideoPreviewUrl = VideoPreviewUrl,
                MobileVideoPreviewUrl = MobileVideoPreviewUrl,
                LowVideoPreviewUrl = LowVideoPreviewUrl,
                TrialCanWatch = TrialCanWatch,
                TrialCanSee = TrialCanSee,
                SubsCanWatch = SubsCanWatch,
                SubsCanSee = SubsCanSee,
                ExpCanWatch = ExpCanWatch,
                ExpCanSee = ExpCanSee
            };
        }
    }
}
