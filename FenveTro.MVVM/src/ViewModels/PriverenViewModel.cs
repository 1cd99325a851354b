using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Input;
using FenveTro.MVVM.Database;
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
    /// The TV shows and weekly guides by category (PriveRen), with the device's TV downloads as the
    /// "Downloaded" group (tag id -1) and search results as the "Search Results" group (-4).
    /// </summary>
    public class PriverenViewModel : BaseViewModel
    {
        private PriveRenModel priveRen;
        private List<VideoResult> searchWorkouts = new List<VideoResult>();

        /// <summary>A video to open (from a link) instead of the tapped one; ShowPriveRenDetail clears it.</summary>
        public int VideoID { get; set; }

        public PriveRenModel PriveRen
        {
            get => priveRen;
            set => SetProperty(ref priveRen, value);
        }

        /// <summary>What the last Search found.</summary>
        public List<VideoResult> SearchWorkouts
        {
            get => searchWorkouts;
            set => SetProperty(ref searchWorkouts, value);
        }

        /// <summary>Loads the shows from the service (api/tv/gettvshows) into PriveRen; a failure sets HasException. Blocks.</summary>
        public void GetVideos()
        {
            try
            {
                HasException = false;
                SessionContext.StatusCode = 200;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/tv/gettvshows").Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());

                    var shows = JsonBaseConverter.DeserializeObject<PriveRenModel>(response.Content.ReadAsStringAsync().Result);
                    foreach (var video in shows.CategorizedVideos.SelectMany(c => c.Videos))
                    {
                        video.ImageUrl = DownloadHelper.GetImageUrl(video.ImageUrl);
                        video.PriveRenVM = this;
                    }

                    var downloaded = DBService.GetItems<DownloadedContent>(d => d.IsWorkoutVideo == false);
                    if (downloaded.Count > 0)
                    {
                        shows.CategorizedVideos.Insert(0, new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -1, Name = "Downloaded" },
                            Videos = new ObservableCollection<VideoResult>(downloaded.Select(d => new VideoResult
                            {
                                Id = d.RemoteId,
                                Title = d.Title,
                                Duration = d.Duration,
                                ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath ?? string.Empty, d.ImageUrl ?? string.Empty),
                                IsWeeklyGuide = d.IsWeeklyGuideVideo,
                                IsDownloaded = true,
                                PriveRenVM = this,
                                SubsCanSee = d.SubsCanSee,
                                SubsCanWatch = d.SubsCanWatch,
                                ExpCanSee = d.ExpCanSee,
                                ExpCanWatch = d.ExpCanWatch,
                                MilitaryCanSee = d.MilitaryCanSee,
                                MilitaryCanWatch = d.MilitaryCanWatch,
                                TrialCanSee = d.TrialCanWatch,
                                TrialCanWatch = d.TrialCanWatch
                            }))
                        });
                    }
                    PriveRen = shows;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                if (SessionContext.StatusCode == 200)
                    SessionContext.StatusCode = -1;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        /// <summary>
        /// Finds the loaded shows whose title, description or category holds the text (any case)
        /// into SearchWorkouts, and shows them as the first group; empty text removes the group.
        /// </summary>
        public void Search(string text)
        {
            var groups = PriveRen?.CategorizedVideos;
            var found = string.IsNullOrWhiteSpace(text) || groups == null
                ? new List<VideoResult>()
                : groups.Where(g => g.Tag.Id > 0)
                    .SelectMany(g => g.Videos.Select(v => (Video: v, Tag: g.Tag.Name)))
                    .Where(x => Contains(x.Video.Title, text) || Contains(x.Video.Description, text) || Contains(x.Tag, text))
                    .Select(x => x.Video).GroupBy(v => v.Id).Select(g => g.First()).ToList();

            InvokeOnMainThread(() =>
            {
                var old = groups?.FirstOrDefault(g => g.Tag.Id == -4);
                if (old != null)
                    groups.Remove(old);
                if (found.Count > 0)
                    groups.Insert(0, new CategorizedVideoResult { Tag = new TagResult { Id = -4, Name = "Search Results" }, Videos = new ObservableCollection<VideoResult>(found) });
            });
            SearchWorkouts = found;
        }

        /// <summary>
        /// Opens the detail of VideoID when set, else of the tapped video; a tapped video the user's
        /// role may not watch publishes the AlertMessage with the role (the upgrade prompt) instead.
        /// </summary>
        public ICommand ShowPriveRenDetail => new MvxCommand<VideoResult>(video =>
        {
            var id = VideoID != 0 ? VideoID : video?.Id ?? 0;
            if (VideoID == 0 && video != null && !RoleCanWatch(video))
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new AlertMessage(this, SecurityContext.UserRoleType));
                return;
            }
            VideoID = 0;
            NavigationService.Navigate<PriverenDetailsViewModel, object>(new { videoId = id, IsWeeklyGuide = video?.IsWeeklyGuide ?? false });
        });

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
