using FenveTro.MVVM.Database;
using MvvmCross;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// Response of api/tv/gettvdetail: a TV show or weekly guide with the files to download. The
    /// video URLs are empty when the user's role may not watch it.
    /// </summary>
    public class TvDetailsModel : VideoResult
    {
        public string DownloadUrl { get; set; }
        public string DownloadPreviewUrl { get; set; }

        /// <summary>
        /// Records the downloaded files (paths relative to SessionContext.DownloadedContentBasePath)
        /// as this item's DownloadedContent row, so it plays and lists offline.
        /// </summary>
        public void StoreInternally(string previewPath, string videoPath, string imagePath, bool isWorkoutVideo)
        {
            var db = Mvx.IoCProvider.Resolve<IDatabaseService>();
            var id = Id;
            var row = db.GetItem<DownloadedContent>(d => d.RemoteId == id && d.IsWorkoutVideo == isWorkoutVideo) ?? new DownloadedContent();
            row.RemoteId = Id;
            row.Title = Title;
            row.Duration = Duration;
            row.Difficulty = Difficulty;
            row.IsWorkoutVideo = isWorkoutVideo;
            row.IsWeeklyGuideVideo = IsWeeklyGuide;
            row.FavoriteForUser = IsFavorite;
            row.ImageUrl = imagePath;
            row.VideoUrl = row.MobileVideoUrl = videoPath;
            row.VideoPreviewUrl = row.MobileVideoPreviewUrl = previewPath;
            row.TrialCanWatch = TrialCanWatch;
            row.SubsCanWatch = SubsCanWatch;
            row.SubsCanSee = SubsCanSee;
            row.ExpCanWatch = ExpCanWatch;
            row.ExpCanSee = ExpCanSee;
            row.MilitaryCanWatch = MilitaryCanWatch;
            row.MilitaryCanSee = MilitaryCanSee;
            db.InsertUpdateItem(row);
            IsDownloaded = true;
        }
    }
}
