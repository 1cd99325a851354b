/*
 * Groups a user's preference settings for binding: bandwidth flags for web and mobile, metric
 * units, two mail restrictions, the two integer bounds TargetHrZoneLB and TargetHrZoneUB, the
 * PgRating flag with the PgRatedVideo and NonPgRatedVideo entries, watch audio, and one reminder
 * switch per platform. All members are plain auto-properties, so setting them raises no change
 * notification.
 */
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models
{
    public class PreferencesResult : MvxViewModel
    {
        public bool LowBandwithWeb { get; set; }
        public bool LowBandwithMobile { get; set; }
        public bool IsMetric { get; set; }
        public bool HasMarketingMailRestriction { get; set; }
        public bool HasSystemMailRestriction { get; set; }
        public int TargetHrZoneLB { get; set; }
        public int TargetHrZoneUB { get; set; }
        public bool PgRating { get; set; }
        public bool IsWatchAudioAllowed { get; set;}
        public VideoResult PgRatedVideo { get; set; }
        public VideoResult NonPgRatedVideo { get; set; }
        public bool IsReminderOniOS { get; set; }
        public bool IsReminderOnAndroid { get; set; }
        public bool IsReminderOnAmazon { get; set; }
    }
}
