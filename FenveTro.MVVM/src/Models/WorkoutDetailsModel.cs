using FenveTro.MVVM.Database;
using MvvmCross;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// Response of api/videos/getvideodetail: a workout video with the files to download
    /// (SessionContext.WorkoutDetails while its detail screen is open). The video URLs are empty
    /// when the user's role may not watch it.
    /// </summary>
    public class WorkoutDetailsModel : VideoResult
    {
        public string DownloadUrl { get; set; }
        public string DownloadPreviewUrl { get; set; }

        /// <summary>
        /// Records the downloaded files (paths relative to SessionContext.DownloadedContentBasePath)
        /// as a DownloadedContent row, so the video plays and lists offline.
        /// </summary>
        public void StoreInternally(string previewPath, string videoPath, string imagePath)
        {
            Mvx.IoCProvider.Resolve<IDatabaseService>().InsertUpdateItem(new DownloadedContent
            {
                RemoteId = Id,
                Title = Title,
                Duration = Duration,
                Difficulty = Difficulty,
                IsWorkoutVideo = true,
                IsWeeklyGuideVideo = IsWeeklyGuide,
                FavoriteForUser = IsFavorite,
                ImageUrl = imagePath,
                VideoUrl = videoPath,
                MobileVideoUrl = videoPath,
                VideoPreviewUrl = previewPath,
                MobileVideoPreviewUrl = previewPath,
                TrialCanWatch = TrialCanWatch,
                SubsCanWatch = SubsCanWatch,
                SubsCanSee = SubsCanSee,
                MilitaryCanWatch = MilitaryCanWatch,
                MilitaryCanSee = MilitaryCanSee,
                ExpCanWatch = ExpCanWatch,
                ExpCanSee = ExpCanSee
            });
            IsDownloaded = true;
        }
    }

    /// <summary>A live workout class (api/live/getliveworkout); Duration in minutes, MobileCDNObjectName the player URL.</summary>
    public class LiveWorkoutModel : IViewPermissions
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string EventStartTime { get; set; }
        public int Duration { get; set; }
        public string MobileCDNObjectName { get; set; }

        public bool ExpCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
        public bool TrialCanSee { get; set; }
        public bool TrialCanWatch { get; set; }
    }

    /// <summary>Response of api/workouts/completeworkout: the stored log's points and the prize wheel's offer.</summary>
    public class CompleteWorkoutResult
    {
        public int WorkoutLogId { get; set; }
        public int PointsEarned { get; set; }
        public bool CanShowPrizeWheel { get; set; }
        public int BonusPoints { get; set; }
        public double? PointAngle { get; set; }
        public double RedeemablePoints { get; set; }
    }
}
