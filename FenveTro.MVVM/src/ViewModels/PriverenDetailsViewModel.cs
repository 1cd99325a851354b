using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Detail of one TV or weekly-guide video, opened with videoId, userProgramVideoId and
    /// IsWeeklyGuide. Initialize loads TvDetails (from the device's download when the service
    /// cannot be reached); Watch checks the role before the screen plays it.
    /// </summary>
    public class PriverenDetailsViewModel : BaseViewModel
    {
        private TvDetailsModel tvDetails;

        public int VideoId { get; set; }
        public int UserProgramVideoId { get; set; }
        public bool IsWeeklyGuide { get; set; }

        /// <summary>The video, with the URLs the download fragment fetches.</summary>
        public TvDetailsModel TvDetails
        {
            get => tvDetails;
            set
            {
                SetProperty(ref tvDetails, value);
                RaisePropertyChanged(() => CanWatch);
            }
        }

        /// <summary>Whether the user's role may play the video (false while none is loaded).</summary>
        public bool CanWatch => TvDetails != null && RoleCanWatch(TvDetails);

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            VideoId = dictionaryParams.TryGetValue("videoId", out var id) && int.TryParse(id, out var number) ? number : 0;
            UserProgramVideoId = dictionaryParams.TryGetValue("userProgramVideoId", out var upv) && int.TryParse(upv, out number) ? number : 0;
            IsWeeklyGuide = dictionaryParams.TryGetValue("IsWeeklyGuide", out var guide) && bool.TryParse(guide, out var flag) && flag;
        }

        public override Task Initialize() => Task.Run(GetTvDetails);

        /// <summary>
        /// Loads the video from the service (api/tv/gettvdetail) into TvDetails; without an answer,
        /// (offline: no answer or 503) a downloaded copy is shown from its local files, else HasException is set. Blocks.
        /// </summary>
        public void GetTvDetails()
        {
            var downloaded = DBService.GetItem<DownloadedContent>(d => d.IsWorkoutVideo == false && d.RemoteId == VideoId);
            try
            {
                HasException = false;
                SessionContext.StatusCode = -1;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/tv/gettvdetail?videoId=" + VideoId).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());

                    var details = JsonBaseConverter.DeserializeObject<TvDetailsModel>(response.Content.ReadAsStringAsync().Result);
                    details.IsDownloaded = downloaded != null;
                    TvDetails = details;
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, severity: LoggerSeverity.Warning);
                if (downloaded == null || (SessionContext.StatusCode != -1 && SessionContext.StatusCode != (int)HttpStatusCode.ServiceUnavailable))
                {
                    HasException = true;
                    return;
                }
                var folder = SessionContext.DownloadedContentBasePath ?? string.Empty;
                TvDetails = new TvDetailsModel
                {
                    Id = downloaded.RemoteId,
                    Title = downloaded.Title,
                    Duration = downloaded.Duration,
                    IsWeeklyGuide = downloaded.IsWeeklyGuideVideo,
                    IsDownloaded = true,
                    ImageUrl = Path.Combine(folder, downloaded.ImageUrl ?? string.Empty),
                    VideoUrl = Path.Combine(folder, downloaded.VideoUrl ?? string.Empty),
                    MobileVideoUrl = Path.Combine(folder, downloaded.MobileVideoUrl ?? string.Empty),
                    VideoPreviewUrl = Path.Combine(folder, downloaded.VideoPreviewUrl ?? string.Empty),
                    MobileVideoPreviewUrl = Path.Combine(folder, downloaded.MobileVideoPreviewUrl ?? string.Empty),
                    SubsCanSee = downloaded.SubsCanSee,
                    SubsCanWatch = downloaded.SubsCanWatch,
                    TrialCanSee = downloaded.TrialCanWatch,
                    TrialCanWatch = downloaded.TrialCanWatch,
                    ExpCanSee = downloaded.ExpCanSee,
                    ExpCanWatch = downloaded.ExpCanWatch,
                    MilitaryCanSee = downloaded.MilitaryCanSee,
                    MilitaryCanWatch = downloaded.MilitaryCanWatch
                };
            }
        }

        /// <summary>
        /// True when the user's role may watch the video (the screen then plays TvDetails.MobileVideoUrl);
        /// otherwise publishes the AlertMessage with the role (the upgrade prompt) and returns false.
        /// </summary>
        public bool Watch()
        {
            if (CanWatch)
                return true;
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new AlertMessage(this, SecurityContext.UserRoleType));
            return false;
        }
    }
}
