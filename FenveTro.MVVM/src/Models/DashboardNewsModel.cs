namespace FenveTro.MVVM.Models
{
    /// <summary>The news tile: a video or only a picture (IsImage), with a web page (Hyperlink) unless IsLinkHidden.</summary>
    public class DashboardNewsModel
    {
        public string Title { get; set; }
        public string Duration { get; set; }
        public string ThumbnailUrl { get; set; }
        public string VideoUrl { get; set; }
        public string MobileVideoUrl { get; set; }
        public string DashMobileVideoUrl { get; set; }
        public string Hyperlink { get; set; }
        public bool IsImage { get; set; }
        public bool IsLinkHidden { get; set; }

        public string FormattedDuration => DashboardVideoModel.FormatDuration(Duration);
    }
}
