using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Detail of one workout video, opened with videoId and userProgramVideoId (and
    /// previousSection). Initialize loads VideoDetails. Play: StartWorkout checks the role, then
    /// the screen plays VideoDetails.MobileVideoUrl and calls FinishWorkout at the end, which leads
    /// on to rating the workout.
    /// </summary>
    public class VideosDetailViewModel : BaseViewModel
    {
        private WorkoutDetailsModel videoDetails;

        public int VideoId { get; set; }
        public int UserProgramVideoId { get; set; }
        /// <summary>Where the workout was opened from: 0 dashboard, 1 my program, 2 workouts.</summary>
        public int PreviousSection { get; set; }

        public WorkoutDetailsModel VideoDetails
        {
            get => videoDetails;
            set
            {
                SetProperty(ref videoDetails, value);
                RaisePropertyChanged(() => CanWatch);
            }
        }

        /// <summary>Whether the user's role may play the video (false while none is loaded).</summary>
        public bool CanWatch => VideoDetails != null && RoleCanWatch(VideoDetails);

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            VideoId = Read("videoId");
            UserProgramVideoId = Read("userProgramVideoId");
            PreviousSection = dictionaryParams.ContainsKey("previousSection") ? Read("previousSection") : UserProgramVideoId > 0 ? 1 : 2;
        }

        public override Task Initialize() => Task.Run(GetVideoDetails);

        /// <summary>
        /// Loads the video from the service (api/videos/getvideodetail) into VideoDetails and
        /// SessionContext.WorkoutDetails; blocks until it answers. IsDownloaded comes from the
        /// device's downloads; offline (503) a downloaded video is shown from its row.
        /// </summary>
        public void GetVideoDetails()
        {
            var downloaded = DBService.GetItem<DownloadedContent>(d => d.IsWorkoutVideo && d.RemoteId == VideoId);
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/videos/getvideodetail?videoId=" + VideoId).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());

                    var details = JsonBaseConverter.DeserializeObject<WorkoutDetailsModel>(response.Content.ReadAsStringAsync().Result);
                    details.IsDownloaded = downloaded != null;
                    SessionContext.WorkoutDetails = details;
                    VideoDetails = details;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                if (SessionContext.StatusCode == 200)
                    SessionContext.StatusCode = -1;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
                if (downloaded == null || SessionContext.StatusCode != (int)HttpStatusCode.ServiceUnavailable)
                    return;
                HasException = false;
                VideoDetails = new WorkoutDetailsModel
                {
                    Id = downloaded.RemoteId,
                    Title = downloaded.Title,
                    Duration = downloaded.Duration,
                    IsFavorite = downloaded.FavoriteForUser,
                    IsDownloaded = true,
                    ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath ?? string.Empty, downloaded.ImageUrl ?? string.Empty),
                    SubsCanWatch = downloaded.SubsCanWatch,
                    TrialCanWatch = downloaded.TrialCanWatch,
                    ExpCanWatch = downloaded.ExpCanWatch,
                    MilitaryCanWatch = downloaded.MilitaryCanWatch
                };
            }
        }

        /// <summary>
        /// When the role may watch the video, makes it the workout in progress and returns true:
        /// the screen then plays it. Otherwise publishes the AlertMessage with the user's role (the
        /// upgrade prompt) and returns false.
        /// </summary>
        public bool StartWorkout()
        {
            if (!CanWatch)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new AlertMessage(this, SecurityContext.UserRoleType));
                return false;
            }

            BeginWorkout(new WorkoutsCache
            {
                VideoId = VideoDetails.Id,
                UserProgramVideoId = UserProgramVideoId,
                Name = VideoDetails.Title,
                PreviousSection = PreviousSection
            }, WorkoutTypes.NextUp);
            return true;
        }

        /// <summary>
        /// Ends the workout started by StartWorkout after the given seconds of play (calories
        /// estimated without heart rate) and opens the rating.
        /// </summary>
        public void FinishWorkout(int playedSeconds)
        {
            var workout = SessionContext.CachedWorkout;
            var calories = new CaloriesBurnedParams
            {
                Duration = playedSeconds,
                Weight = SecurityContext.CurrentWeight ?? Constants.Constants.Defaults.DefaultWeightInLbs
            };
            workout.Duration = playedSeconds;
            workout.CaloriesBurned = SecurityContext.Gender == (int)UserGender.Female
                ? CalculationHelper.EstimatedCaloriesBurnedForFemale(calories)
                : CalculationHelper.EstimatedCaloriesBurnedForMale(calories);
            SessionContext.WithoutHRM = true;
            if (SessionContext.SavedWorkout != null)
                DBService.DeleteItem(SessionContext.SavedWorkout);
            SessionContext.SavedWorkout = null;
            NavigationService.Navigate<RateWorkoutViewModel>();
        }

        /// <summary>Adds the video to, or removes it from, the user's favourites; the workouts list reloads.</summary>
        public IMvxCommand ToggleFavoriteCommand => new MvxCommand(() =>
        {
            try
            {
                HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.PostAsync("api/videos/togglefavorite?videoId=" + VideoId, null).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());

                    VideoDetails.IsFavorite = JsonBaseConverter.DeserializeObject<VideoResult>(response.Content.ReadAsStringAsync().Result).IsFavorite;
                    RaisePropertyChanged(() => VideoDetails);
                }
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new AlertMessage(this, string.Empty));
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        });

        /// <summary>Asks the workouts list to open the my-program popup for this video.</summary>
        public IMvxCommand AddToMyProgramCommand => new MvxCommand(() =>
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowMyProgramPopupMessage(this, VideoDetails)));

        private int Read(string key)
        {
            return dictionaryParams.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : 0;
        }
    }
}
