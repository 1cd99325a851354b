using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The home screen: the tiles, points and prompts the service computes for the user, the ids
    /// the tiles' commands open (taken from the tiles, or set by the screen to resume a workout),
    /// and the last answer kept for the offline dashboard.
    /// </summary>
    public class DashboardViewModel : BaseViewModel
    {
        private DashboardResult allDashboardData;
        private List<DashboardTileModel> dashboardTiles;
        private bool rateSelected;

        public DashboardResult AllDashboardData
        {
            get => allDashboardData;
            set => SetProperty(ref allDashboardData, value);
        }

        /// <summary>Null until GetDashboard or LoadOrderCache has tiles; never null after a successful GetDashboard.</summary>
        public List<DashboardTileModel> DashboardTiles
        {
            get => dashboardTiles;
            set => SetProperty(ref dashboardTiles, value);
        }

        /// <summary>The tile numbers in the order the screen places the tiles.</summary>
        public List<int> TilesOrdinal { get; set; }

        /// <summary>Set with HasException when the call failed for another reason than an ended session.</summary>
        public bool ServerError { get; set; }

        public int NextUpWorkoutId { get; set; }
        public int UserProgramId { get; set; }
        public int PreviousSection { get; set; }
        public int LiveWorkoutId { get; set; }
        public int CustomTileVideoId { get; set; }

        /// <summary>Opens the workout detail with videoId = NextUpWorkoutId, userProgramVideoId = UserProgramId, previousSection.</summary>
        public IMvxCommand ShowWorkoutDetailCommand => new MvxCommand(() => NavigationService.Navigate<VideosDetailViewModel, object>(
            new { videoId = NextUpWorkoutId, userProgramVideoId = UserProgramId, previousSection = PreviousSection }));

        /// <summary>Opens the live class's detail with liveWorkoutId = LiveWorkoutId.</summary>
        public IMvxCommand ShowLiveWorkoutDetailCommand => new MvxCommand(() => NavigationService.Navigate<LiveWorkoutDetailViewModel, object>(
            new { liveWorkoutId = LiveWorkoutId }));

        /// <summary>Opens the custom workout screen with videoId = CustomTileVideoId.</summary>
        public IMvxCommand ShowCustomWorkoutDetailCommand => new MvxCommand(() => NavigationService.Navigate<CustomVideoDetailViewModel, object>(
            new { videoId = CustomTileVideoId }));

        /// <summary>
        /// Loads the dashboard and keeps the answer for the offline dashboard. A failed call sets
        /// HasException (and ServerError unless the session has ended) and leaves the tiles as
        /// they were.
        /// </summary>
        public async Task GetDashboard()
        {
            HasException = false;
            ServerError = false;
            var (status, json) = await CallService(HttpMethod.Get, "api/dashboard/getdashboard");
            if (status != 200)
            {
                HasException = true;
                ServerError = status != (int)HttpStatusCode.Unauthorized && status != (int)HttpStatusCode.ExpectationFailed;
                return;
            }

            try
            {
                AllDashboardData = Read(json);
                var userId = SecurityContext.UserId;
                DBService.DeleteItems<DashboardCache>(x => x.UserId == userId);
                DBService.InsertUpdateItem(new DashboardCache { UserId = userId, Json = json });
            }
            catch (Exception ex)
            {
                HasException = ServerError = true;
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        /// <summary>
        /// Takes the tiles and their order from the user's last dashboard answer, for use without a
        /// network; the next-up tile becomes an offline tile when its video is downloaded. Leaves
        /// both null when nothing is kept.
        /// </summary>
        public void LoadOrderCache()
        {
            var userId = SecurityContext.UserId;
            var cache = DBService.GetItem<DashboardCache>(x => x.UserId == userId);
            if (cache == null)
                return;

            Read(cache.Json);
            var nextUp = DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.NextUpWorkout);
            if (nextUp?.ProgramWeek?.NextUpWorkout != null)
            {
                var videoId = nextUp.ProgramWeek.NextUpWorkout.VideoId;
                nextUp.IsOfflineTile = DBService.GetItem<DownloadedContent>(x => x.RemoteId == videoId) != null;
            }
        }

        /// <summary>Opens program selection for a user still on the default program (FromDashboard = true).</summary>
        public Task<bool> DoShowProgramSelectionView()
        {
            return NavigationService.Navigate<ProgramSelectionViewModel, object>(new { FromDashboard = true });
        }

        /// <summary>True when the service asks for the rate prompt and the user has not answered it on this screen.</summary>
        public bool ShouldRatePopupDisplay()
        {
            return !rateSelected && AllDashboardData?.ShowRatePopup == true;
        }

        /// <summary>Sends the user's answer to the rate prompt; a failed call sets HasException.</summary>
        public async Task UpdateRateSelectionInfo(AppRateTypes selection)
        {
            rateSelected = true;
            HasException = false;
            var (status, _) = await CallService(HttpMethod.Post, "api/dashboard/rateselection", new { RateType = selection.ToString() });
            HasException = status != 200;
        }

        /// <summary>Reads a dashboard answer into the tiles, their order and the tiles' ids.</summary>
        private DashboardResult Read(string json)
        {
            var result = JsonBaseConverter.DeserializeObject<DashboardResult>(json);
            TilesOrdinal = result.TilesOrdinal;
            DashboardTiles = result.Tiles ?? new List<DashboardTileModel>();

            var nextUp = DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.NextUpWorkout)?.ProgramWeek?.NextUpWorkout;
            if (nextUp != null)
            {
                NextUpWorkoutId = nextUp.VideoId;
                UserProgramId = nextUp.Id;
            }

            var live = DashboardTiles.FirstOrDefault(x => x.Tile == TileNumbers.NextLiveWorkout)?.LiveWorkout;
            if (live != null)
            {
                live.EventStartTime = live.EventStartTime.ToLocalTime();
                LiveWorkoutId = live.Id;
            }
            return result;
        }
    }
}
