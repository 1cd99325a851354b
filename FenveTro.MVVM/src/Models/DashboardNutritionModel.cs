/*
 * Carries the nutrition tile's video, with display text derived on read: the title in capitals and
 * the formatted duration.
 */
namespace FenveTro.MVVM.Models
{
    /// <summary>The nutrition tile's video.</summary>
    public class DashboardNutritionModel
    {
        public string Title { get; set; }
        public string Duration { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        public string MobileVideoUrl { get; set; }
        public string DashMobileVideoUrl { get; set; }

        /// <summary>
        /// A null Title shows as an empty string.
        /// </summary>
        public string FormattedTitle => Title?.ToUpper() ?? string.Empty;
        public string FormattedDuration => DashboardVideoModel.FormatDuration(Duration);
    }
}
