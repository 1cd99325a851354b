using System.Collections.Generic;
using System.Linq;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.MVVM.Models
{
    /// <summary>A workout or TV video as the service lists it, with the state the lists keep on it.</summary>
    public class VideoResult : IViewPermissions
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>Creation time as the service writes it; parsed with DateTime.Parse.</summary>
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

        public bool ExpCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
        public bool TrialCanSee { get; set; }
        public bool TrialCanWatch { get; set; }

        public bool IsFavorite { get; set; }
        public bool FavoriteForUser { get; set; }
        public bool IsDownloaded { get; set; }
        public List<TagResult> Tags { get; set; }
        public WorkoutsViewModel VideosVM { get; set; }
        public PriverenViewModel PriveRenVM { get; set; }

        /// <summary>The title as lists show it, in capitals.</summary>
        public string FormattedTitle => Title?.ToUpper() ?? string.Empty;

        /// <summary>The names of Tags joined into one string, for searching.</summary>
        public string JoinedTags => Tags == null ? string.Empty : string.Join(", ", Tags.Select(t => t.Name));
    }
}
