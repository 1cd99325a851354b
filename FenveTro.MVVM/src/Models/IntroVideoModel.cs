using System;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A video the user is asked to watch once: the get-started video or the program's prerequisite
    /// video. The watched commands tell the service, which then stops sending it; they block until
    /// it has answered.
    /// </summary>
    public class IntroVideoModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Duration { get; set; }
        public string ThumbnailUrl { get; set; }
        public string CDNObjectName { get; set; }
        public string MobileCDNObjectName { get; set; }
        public string DashMobileCDNObjectName { get; set; }

        public string FormattedTitle => Title?.ToUpper() ?? string.Empty;
        public string FormattedDuration => DashboardVideoModel.FormatDuration(Duration);

        public IMvxCommand GetStartedVideoWatchedCommand => new MvxCommand(MarkWatched);
        public IMvxCommand PrerequisiteVideoWatchedCommand => new MvxCommand(MarkWatched);

        private void MarkWatched()
        {
            Task.Run(async () =>
            {
                try
                {
                    using (var client = new ServicesClient(SecurityContext.AuthCookie))
                        SessionContext.StatusCode = (int)(await client.Client.PostAsync("api/dashboard/videowatched?videoId=" + Id, null)).StatusCode;
                }
                catch (Exception ex)
                {
                    Logger.Report(ex, null, LoggerSeverity.Warning);
                }
            }).Wait();
        }
    }
}
