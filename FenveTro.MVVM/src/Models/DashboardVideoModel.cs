using System.Globalization;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A TV or custom tile. CDNObjectName is the full video, MobileCDNObjectName the one played on
    /// the device, DashMobileCDNObjectName the one cast to a TV. A custom tile's VideoTypeId says
    /// what it opens: 2 a video, 1 a custom workout, 7 a recipe (its video when it has one).
    /// </summary>
    public class DashboardVideoModel
    {
        public int Id { get; set; }
        public int VideoTypeId { get; set; }
        public string Name { get; set; }
        public string Duration { get; set; }
        public string ThumbnailUrl { get; set; }
        public string CDNObjectName { get; set; }
        public string MobileCDNObjectName { get; set; }
        public string DashMobileCDNObjectName { get; set; }

        public string FormattedName => Name?.ToUpper() ?? string.Empty;
        public string FormattedDuration => FormatDuration(Duration);

        /// <summary>A service duration ("hh:mm:ss" or "mm:ss") as the tiles show it, in whole minutes rounded up ("45 MIN").</summary>
        public static string FormatDuration(string duration)
        {
            var seconds = 0;
            foreach (var part in (duration ?? string.Empty).Split(':'))
            {
                if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out var value))
                    return duration ?? string.Empty;
                seconds = seconds * 60 + value;
            }
            return (seconds + 59) / 60 + " MIN";
        }
    }
}
