/*
 * Loads the workout video catalogue, caches it in a local database guarded by an ETag, and exposes
 * it as bindable groups along with search and navigation commands. GetVideos sends the stored ETag
 * with its request. When new data arrives it replaces the cached tags and videos. After any
 * successful response it builds the groups, adds synthetic groups for recently added, downloaded
 * and (on Android) favorite videos, and publishes the result through AllWorkouts. Search reads
 * AllWorkouts, so it finds nothing until GetVideos has filled it. Start registers the instance in
 * SessionContext.VideosVM and triggers the first load only on iOS.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;

namespace FenveTro.MVVM.ViewModels
{
    public class WorkoutsViewModel : BaseViewModel
    {
        /// <summary>
        /// Each setter below raises PropertyChanged only when the property is reassigned; in-place
        /// changes to the held objects need an explicit RaisePropertyChanged, as GetVideos(int)
        /// does.
        /// </summary>
        private AllWorkoutsResult allWorkouts;
        private List<TagResult> allTags;
        private List<VideoResult> searchWorkouts;
        private string srchText;
        private bool isBusy;

        /// <summary>
        /// When non-zero, ShowWorkoutDetail opens this id instead of the tapped video, and
        /// ShowWeeklyGuideDetail always opens it; 0 means nothing is preselected.
        /// </summary>
        public int SelectedVideoId { get; set; }
        /// <summary>
        /// Cleared at the start of each GetVideos run and after a successful search, and set when
        /// the catch block of either method runs.
        /// </summary>
        public bool HasException { get; set; }

        public AllWorkoutsResult AllWorkouts
        {
            get => allWorkouts;
            set
            {
                allWorkouts = value;
                RaisePropertyChanged(() => AllWorkouts);
            }
        }

        public List<TagResult> AllTags
        {
            get => allTags;
            set
            {
                allTags = value;
                RaisePropertyChanged(() => AllTags);
            }
        }

        public List<VideoResult> SearchWorkouts
        {
            get => searchWorkouts;
            set
            {
                searchWorkouts = value;
                RaisePropertyChanged(() => SearchWorkouts);
            }
        }

        public string SrchText
        {
            get => srchText;
            set
            {
                srchText = value;
                RaisePropertyChanged(() => SrchText);

                // Clearing the text runs Search with an empty query, which nulls SearchWorkouts
                // and, off iOS, removes the injected search results group; non-empty text does not
                // search until SrchWorkout runs.
                if (string.IsNullOrWhiteSpace(SrchText)) 
                    Search("");
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public override void Start()
        {
            base.Start();

            // Only iOS loads on start, so other platforms must call GetVideos themselves; the
            // instance is published to SessionContext whatever the platform.
            if (Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform == Platform.iOS)
                GetVideos();

            SessionContext.VideosVM = this;
        }

        public void GetVideos()
        {
            try
            {
                HasException = false;
                // Reset before every attempt so the catch block can tell whether an HTTP error
                // code was already recorded: if the code is still 200 when an exception arrives,
                // it becomes -1.
                SessionContext.StatusCode = 200;

                using (var channel = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var eTagObj = DBService.GetItem<ETag>();

                    // Sends the last stored ETag (null when no ETag row exists) so the response
                    // can indicate whether the cached catalogue is still current.
                    channel.AddETag(eTagObj?.WorkoutTag);

                    var videoGroupsDownloaded = channel.Client.GetAsync("api/videos/gettaggedvideos").Result;

                    // Any non-OK status aborts through the catch block with
                    // SessionContext.StatusCode set to that status, leaving AllWorkouts and the
                    // cache untouched.
                    if (videoGroupsDownloaded.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        var errMessage = videoGroupsDownloaded.Content.ReadAsStringAsync().Result;

                        SessionContext.StatusCode = (int)videoGroupsDownloaded.StatusCode;
                        throw new InvalidOperationException(videoGroupsDownloaded.StatusCode.ToString());
                    }

                    var etag = channel.GetEtagFromHttpResponseMessage(videoGroupsDownloaded);
                    // Refresh when the response carried an ETag, or when nothing was stored
                    // before. Example: a stored tag plus an empty returned etag gives false, so
                    // the groups are rebuilt from the database; no stored tag gives true even if
                    // etag is empty.
                    var hasNewData = !string.IsNullOrEmpty(etag) || string.IsNullOrEmpty(eTagObj?.WorkoutTag);

                    AllWorkoutsResult allWrks = null;
                    ObservableCollection<CategorizedVideoResult> categorizedVideos = null;

                    if (hasNewData)
                    {
                        var videoGroupsStr = videoGroupsDownloaded.Content.ReadAsStringAsync().Result;
                        allWrks = JsonBaseConverter.DeserializeObject<AllWorkoutsResult>(videoGroupsStr);

                        // The cached tags and videos are cleared before reinserting so that
                        // entries the server dropped do not linger. The body is read first, so a
                        // failure there leaves the cache and its ETag as they were.
                        DBService.DeleteItems<WorkoutTag>();
                        DBService.DeleteItems<WorkoutVideo>();

                        if (eTagObj == null)
                        {
                            eTagObj = new ETag();
                        }

                        // The single ETag row is created on first use, and its WorkoutTag is
                        // overwritten with the value from this response.
                        eTagObj.WorkoutTag = etag;
                        DBService.InsertUpdateItem(eTagObj);

                        // Inactive tags are still cached with their IsActive flag by the loop
                        // below, so they appear in AllTags, but their videos are neither stored
                        // nor shown.
                        categorizedVideos = new ObservableCollection<CategorizedVideoResult>(allWrks.CategorizedVideos.Where(x => x.Tag.IsActive));

                        var originalCatVids = new ObservableCollection<CategorizedVideoResult>(allWrks.CategorizedVideos);

                        foreach (var catVids in originalCatVids)
                        {
                            var tag = catVids.Tag;

                            DBService.InsertUpdateItem(new WorkoutTag
                            {
                                RemoteId = tag.Id,
                                Name = tag.Name,
                                Ordinal = tag.Ordinal,
                                IsActive = tag.IsActive
                            });
                        }

                        foreach (var catVids in categorizedVideos)
                        {
                            var tag = catVids.Tag;
                            var vids = catVids.Videos;
                            // A cached video's IsFavorite is true only if its id is in the
                            // server's favorites list. A video listed under two active tags is
                            // passed to InsertUpdateItem once per tag, each time with that tag's
                            // TagId.
                            var favoriteVideoIds = allWrks.Favorites.Select(x => x.Id);

                            foreach (var vid in vids)
                            {
                                DBService.InsertUpdateItem(new WorkoutVideo
                                {
                                    RemoteId = vid.Id,
                                    ImageUrl = vid.ImageUrl,
                                    Title = vid.Title,
                                    CreatedOn = vid.CreatedOn,
                                    Duration = vid.Duration,
                                    Difficulty = vid.Difficulty,
                                    PgRating = vid.PgRating,
                                    TrialCanWatch = vid.TrialCanWatch,
                                    TrialCanSee = vid.TrialCanSee,
                                    SubsCanWatch = vid.SubsCanWatch,
                                    SubsCanSee = vid.SubsCanSee,
                                    IsActive = vid.IsActive,
                                    ExpCanWatch = vid.ExpCanWatch,
                                    ExpCanSee = vid.ExpCanSee,
                                    VideoUrl = vid.VideoUrl,
                                    MobileVideoUrl = vid.MobileVideoUrl,
                                    LowVideoUrl = vid.LowVideoUrl,
                                    Description = vid.Description,
                                    VideoPreviewUrl = vid.VideoPreviewUrl,
                                    MobileVideoPreviewUrl = vid.MobileVideoPreviewUrl,
                                    LowVideoPreviewUrl = vid.LowVideoPreviewUrl,
                                    PreviewDuration = vid.PreviewDuration,
                                    Timestamp = vid.Timestamp,
                                    Ordinal = vid.Ordinal,
                                    IsWeeklyGuide = vid.IsWeeklyGuide,
                                    TagId = tag.Id,
                                    IsFavorite = favoriteVideoIds.Contains(vid.Id)
                                });
                            }
                        }
                    }

                    // AllTags and the favorites come from the database on both paths; the groups
                    // come from the server response on a refresh and are rebuilt from cached rows
                    // otherwise.
                    var workoutTags = DBService.GetItems<WorkoutTag>();
                    var workoutVideos = DBService.GetItems<WorkoutVideo>();

                    AllTags = workoutTags.Select(x => x.ToTagResult()).ToList();

                    if (allWrks == null)
                        allWrks = new AllWorkoutsResult();

                    // On the cache path there is one group per stored tag, filled with videos
                    // whose TagId matches; tags without matching videos give empty groups, which
                    // the filter below drops.
                    if (categorizedVideos == null)
                    {
                        categorizedVideos = new ObservableCollection<CategorizedVideoResult>();

                        foreach (var workoutTag in AllTags)
                        {
                            categorizedVideos.Add(new CategorizedVideoResult
                            {
                                Tag = workoutTag,
                                Videos = new ObservableCollection<VideoResult>(workoutVideos.Where(x => x.TagId == workoutTag.Id).Select(x => x.ToVideoResult()))
                            });
                        }
                    }

                    // Favorites are rebuilt from cached rows flagged IsFavorite and deduplicated
                    // by Id, because the same video can be stored under more than one TagId.
                    allWrks.Favorites =
                        new ObservableCollection<VideoResult>(workoutVideos
                            .Where(x => x.IsFavorite)
                            .Select(x => x.ToVideoResult()).DistinctBy(x => x.Id));

                    // Groups are ordered by tag Ordinal and empty groups are dropped; synthetic
                    // groups are inserted at the front afterwards, so their positions do not
                    // depend on Ordinal.
                    allWrks.CategorizedVideos =
                        new ObservableCollection<CategorizedVideoResult>(
                        categorizedVideos.OrderBy(cv => cv.Tag.Ordinal).Where(cv => cv.Videos.Any()));

                    var distinctIds = allWrks.CategorizedVideos.SelectMany(cv => cv.Videos).Select(v => v.Id)
                        .Distinct().ToList();

                    var recentlyAddedList = new List<VideoResult>();

                    // A video counts as recent when its CreatedOn, parsed and converted to UTC,
                    // falls within one month of now: a video created 20 days ago is kept and one
                    // created 40 days ago is not. A CreatedOn that DateTime.Parse cannot read
                    // throws into the catch block and the whole load fails.
                    var videos = allWrks.CategorizedVideos.SelectMany(cv => cv.Videos).Where(cv => DateTime.Parse(cv.CreatedOn).ToUniversalTime() >= DateTime.UtcNow.AddMonths(-1)).ToList();

                    // Each recent video is added once by Id, in group order, so a video under
                    // several tags appears once; the entries are the same objects shown in the tag
                    // groups.
                    foreach (var id in distinctIds)
                    {
                        foreach (var selected in videos)
                        {
                            if (selected != null && !recentlyAddedList.Any(x => x.Id == selected.Id))
                            {
                                recentlyAddedList.Add(selected);
                            }
                        }
                    }

                    // Recently Added (Tag.Id -2) goes first. Downloaded (-1) goes right after it,
                    // or first when there is no recent group. On Android, Favorites (-3) is later
                    // inserted ahead of both.
                    if (recentlyAddedList.Count > 0)
                    {
                        allWrks.CategorizedVideos.Insert(0, new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -2, Name = "Recently Added" },
                            Videos = new ObservableCollection<VideoResult>(recentlyAddedList)
                        });
                    }

                    // Only downloaded rows flagged IsWorkoutVideo are used; other downloaded
                    // content is ignored here.
                    var downloadedContent =
                        DBService.GetItems<DownloadedContent>(dc => dc.IsWorkoutVideo);

                    if (downloadedContent.Count > 0)
                    {
                        // On iOS, stored paths are cut to their file names before being joined to
                        // DownloadedContentBasePath, so a stored 'a/b/img.jpg' becomes the base
                        // path plus 'img.jpg'. The shortened values are not written back to the
                        // database here.
                        if (CrossDeviceInfo.Current.Platform == Platform.iOS) //ios
                        {
                            foreach (var dc in downloadedContent)
                            {
                                if (!string.IsNullOrEmpty(Path.GetDirectoryName(dc.ImageUrl)))
                                {
                                    dc.ImageUrl = Path.GetFileName(dc.ImageUrl);
                                }

                                if (!string.IsNullOrEmpty(Path.GetDirectoryName(dc.VideoUrl)))
                                {
                                    dc.VideoUrl = Path.GetFileName(dc.VideoUrl);
                                }

                                if (!string.IsNullOrEmpty(Path.GetDirectoryName(dc.VideoPreviewUrl)))
                                {
                                    dc.VideoPreviewUrl = Path.GetFileName(dc.VideoPreviewUrl);
                                }

                                if (!string.IsNullOrEmpty(Path.GetDirectoryName(dc.MobileVideoUrl)))
                                {
                                    dc.MobileVideoUrl = Path.GetFileName(dc.MobileVideoUrl);
                                }

                                if (!string.IsNullOrEmpty(Path.GetDirectoryName(dc.MobileVideoPreviewUrl)))
                                {
                                    dc.MobileVideoPreviewUrl = Path.GetFileName(dc.MobileVideoPreviewUrl);
                                }
                            }
                        }

                        // Downloaded videos take their image from the local base path, and the URL
                        // rewriting loop below leaves them alone because it skips Tag.Id -1 and
                        // -2.
                        allWrks.CategorizedVideos.Insert(recentlyAddedList.Count > 0 ? 1 : 0, new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -1, Name = "Downloaded" },
                            Videos = new ObservableCollection<VideoResult>(downloadedContent.Select(dc => new VideoResult
                            {
                                Id = dc.RemoteId,
                                Title = dc.Title,
                                Duration = dc.Duration,
                                ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                                VideosVM = this,
                                IsFavorite = dc.FavoriteForUser,
                                Difficulty = dc.Difficulty,
                                SubsCanSee = dc.SubsCanSee,
                                SubsCanWatch = dc.SubsCanWatch,
                                ExpCanSee = dc.ExpCanSee,
                                ExpCanWatch = dc.ExpCanWatch,
                                TrialCanSee = dc.TrialCanWatch,
                                TrialCanWatch = dc.TrialCanWatch,
                                IsWeeklyGuide = dc.IsWeeklyGuideVideo
                            }).ToList())
                        });
                    }

                    // Only real tag groups are rewritten: the image URL through DownloadHelper,
                    // the tag list, the view model link, the favorite flag from the rebuilt
                    // Favorites, and the mobile video and preview URLs. Recently Added entries are
                    // the same objects as in the tag groups, so they are rewritten through those
                    // groups.
                    foreach (var vidGrp in allWrks.CategorizedVideos)
                    {
                        foreach (var video in vidGrp.Videos)
                        {
                            if (vidGrp.Tag.Id != -2 && vidGrp.Tag.Id != -1)
                            {
                                video.ImageUrl = DownloadHelper.GetImageUrl(video.ImageUrl);
                                video.Tags = AllWorkoutsResult.SetupTagsForVideo(video.Id, allWrks.CategorizedVideos);
                                video.VideosVM = this;
                                video.IsFavorite = allWrks.Favorites.Any(f => f.Id == video.Id);
                                video.VideoPreviewUrl = video.MobileVideoPreviewUrl;
                                video.VideoUrl = video.MobileVideoUrl;
                            }
                        }
                    }

                    //Set Downloaded Favorites
                    var downloadedContentFavs = DBService.GetItems<DownloadedContent>(dc =>
                            dc.IsWorkoutVideo && dc.FavoriteForUser)
                        .Select(dc => new VideoResult
                        {
                            Id = dc.RemoteId,
                            Title = dc.Title,
                            ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath, dc.ImageUrl),
                            IsFavorite = true
                        }).ToList();

                    // A downloaded favorite with a matching downloaded row gets its image from the
                    // local copy. Either way, the continue stops the remote image and mobile URLs
                    // from replacing it. Favorites that are not downloaded get the same remote
                    // rewriting as the tag groups.
                    foreach (var favorite in allWrks.Favorites)
                    {
                        if (favorite.IsDownloaded)
                        {
                            var matchingDownloadedFavorite = downloadedContentFavs.FirstOrDefault(df => df.Id == favorite.Id);

                            if (matchingDownloadedFavorite != null)
                            {
                                if (CrossDeviceInfo.Current.Platform == Platform.iOS &&
                                    !string.IsNullOrEmpty(Path.GetDirectoryName(matchingDownloadedFavorite.ImageUrl)))
                                {
                                    matchingDownloadedFavorite.ImageUrl = Path.GetFileName(matchingDownloadedFavorite.ImageUrl);
                                }

                                favorite.ImageUrl = Path.Combine(SessionContext.DownloadedContentBasePath, matchingDownloadedFavorite.ImageUrl);
                                favorite.VideosVM = this;
                                favorite.IsFavorite = true;
                                favorite.FavoriteForUser = true;
                            }

                            continue;
                        }

                        favorite.ImageUrl = DownloadHelper.GetImageUrl(favorite.ImageUrl);
                        favorite.VideosVM = this;
                        favorite.IsFavorite = true;
                        favorite.VideoPreviewUrl = favorite.MobileVideoPreviewUrl;
                        favorite.VideoUrl = favorite.MobileVideoUrl;
                    }

                    // Only Android gets a Favorites group, inserted at index 0 after the other
                    // synthetic groups, so the final order there is Favorites, Recently Added,
                    // Downloaded, then the tags.
                    if (CrossDeviceInfo.Current.Platform == Platform.Android &&
                        allWrks.Favorites.Count > 0)
                    {
                        allWrks.CategorizedVideos.Insert(0, new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -3, Name = "Favorites" },
                            Videos = new ObservableCollection<VideoResult>(allWrks.Favorites)
                        });
                    }

                    // Assigned only after the whole object is built, so bindings see a single
                    // change; a failure before this point leaves the previous AllWorkouts in
                    // place.
                    AllWorkouts = allWrks;
                }
            }
            catch (Exception ex)
            {
                HasException = true;

                // Keeps an HTTP status already recorded before the throw: a 401 response leaves
                // 401, while a parse failure turns the 200 into -1.
                if (SessionContext.StatusCode == 200)
                    SessionContext.StatusCode = -1;

                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }

        }

        /// <summary>
        /// GetVideos, then keeps only the videos of the given difficulty (a DifficultyModality
        /// value) in every group and drops the groups left empty; 0 keeps all.
        /// </summary>
        public void GetVideos(int difficulty)
        {
            GetVideos();
            // Filtering covers every group, synthetic ones included, and creates new group
            // objects; since AllWorkouts itself is not reassigned, the change is raised explicitly
            // afterwards.
            if (difficulty == 0 || HasException || AllWorkouts == null)
                return;

            AllWorkouts.CategorizedVideos = new ObservableCollection<CategorizedVideoResult>(AllWorkouts.CategorizedVideos
                .Select(cv => new CategorizedVideoResult { Tag = cv.Tag, Videos = new ObservableCollection<VideoResult>(cv.Videos.Where(v => v.Difficulty == difficulty)) })
                .Where(cv => cv.Videos.Any()));
            RaisePropertyChanged(() => AllWorkouts);
        }

        /// <summary>
        /// Fetches a different endpoint with no ETag, no caching and no URL rewriting, and leaves
        /// AllWorkouts alone. A non-OK status records the status and returns a new
        /// AllWorkoutsResult; other exceptions reach the awaiting caller.
        /// </summary>
        public async Task<AllWorkoutsResult> GetVideosOnly()
        {
            using (var channel = new ServicesClient(SecurityContext.AuthCookie))
            {
                var videoGroupsDownloaded = await channel.Client.GetAsync("api/videos/getavailabletaggedvideos");

                if (videoGroupsDownloaded.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    var errMessage = videoGroupsDownloaded.Content.ReadAsStringAsync().Result;

                    SessionContext.StatusCode = (int)videoGroupsDownloaded.StatusCode;
                    return new AllWorkoutsResult();
                }

                var videoGroupsStr = videoGroupsDownloaded.Content.ReadAsStringAsync().Result;
                var allWrks = JsonBaseConverter.DeserializeObject<AllWorkoutsResult>(videoGroupsStr);

                // Shaped like GetVideos on fresh data: inactive tags removed, groups ordered by
                // Ordinal, empty groups dropped.
                var categorizedVideos =
                    new ObservableCollection<CategorizedVideoResult>(allWrks.CategorizedVideos.Where(cv => cv.Tag.IsActive));

                allWrks.CategorizedVideos =
                    new ObservableCollection<CategorizedVideoResult>(
                        categorizedVideos.OrderBy(cv => cv.Tag.Ordinal).Where(cv => cv.Videos.Any()));

                return allWrks;
            }
        }

        void EditCategories()
        {
            // The tag list is passed to the category screen as JSON, with the list kind whose
            // order the category screen saves and resets.
            var cats = JsonBaseConverter.SerializeObject(AllTags);
            NavigationService.Navigate<PopupCategoryViewModel, object>(new CategoryNavigation
            {
                STags = cats,
                UserTagOrderFor = (int)Enums.UserTagOrderFor.WorkoutProgram
            });
        }

        public void ShowWeeklyGuideVideo(int videoId)
        {
            NavigationService.Navigate<PriverenDetailsViewModel, object>(new DetailsNavigationArgs<int, bool>(videoId, true));
        }

        public void CustomWorkoutScreen()
        {
            NavigationService.Navigate<CustomVideoDetailViewModel>();
        }

        public void DisplayItem(int videoId)
        {
            NavigationService.Navigate<VideosDetailViewModel, object>(new NavigationArgs<int, int>(videoId, 0));
        }

        public void Search(string query)
        {
            // Off iOS, any previous Search Results group (Tag.Id -4) is removed on the main thread
            // before a new search, so repeated searches do not stack groups.
            if (CrossDeviceInfo.Current.Platform != Platform.iOS)
            {
                InvokeOnMainThread(() =>
                {
                    var categorizedVideoResult = AllWorkouts?.CategorizedVideos?.FirstOrDefault(x => x.Tag.Id == -4);

                    if (categorizedVideoResult != null)
                    {
                        AllWorkouts.CategorizedVideos.Remove(categorizedVideoResult);
                    }
                });
            }

            // An empty or whitespace query clears the results and stops here; otherwise matching
            // is case-insensitive because both sides are lowered.
            if (string.IsNullOrWhiteSpace(query))
            {
                SearchWorkouts = null;
                return;
            }

            query = query.ToLower();

            try
            {
                if (SearchWorkouts == null)
                    SearchWorkouts = new List<VideoResult>();
                else
                    SearchWorkouts.Clear();

                // A video matches on its title, description or any tag name; videos with a null
                // Title are skipped even if another field matches.
                foreach (var cat in AllWorkouts?.CategorizedVideos)
                {
                    var res = cat.Videos?.Where(v => v?.Title != null
                                                     && (!string.IsNullOrEmpty(v.Title) && v.Title.ToLower().Contains(query)
                                                         || !string.IsNullOrEmpty(v.Description) && v.Description.ToLower().Contains(query)
                                                         || v.Tags != null && v.Tags.Any(vt => vt.Name.ToLower().Contains(query.ToLower()))));

                    if (res != null)
                        SearchWorkouts.AddRange(res);
                }

                // Results are deduplicated by Id because one video can sit in several groups, such
                // as a tag group and Recently Added; the reassignment also raises PropertyChanged
                // for SearchWorkouts.
                SearchWorkouts = SearchWorkouts.DistinctBy(x => x.Id).ToList();

                // On iOS the results are exposed only through SearchWorkouts. Other platforms also
                // show them as a group at index 0 of CategorizedVideos, or remove a stale group
                // when nothing matched.
                if (CrossDeviceInfo.Current.Platform == Platform.iOS)
                    return;

                InvokeOnMainThread(() =>
                {
                    if (SearchWorkouts.Count > 0)
                    {
                        AllWorkouts.CategorizedVideos.Insert(0, new CategorizedVideoResult
                        {
                            Tag = new TagResult { Id = -4, Name = "Search Results" },
                            Videos = new ObservableCollection<VideoResult>(SearchWorkouts)
                        });
                    }
                    else
                    {
                        var catVid = AllWorkouts.CategorizedVideos.FirstOrDefault(x => x.Tag.Id == -4);

                        if (catVid != null)
                        {
                            AllWorkouts.CategorizedVideos.Remove(catVid);
                        }
                    }
                });

                HasException = false;
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        #region DelegateCommands

        public ICommand SrchWorkout
        {
            get
            {
                // Each read of a command property builds a new MvxCommand; this one ignores its
                // parameter and takes the query from SrchText.
                return new MvxCommand<string>(video =>
                {
                    Search(SrchText);
                });
            }
        }

        public ICommand ShowWorkoutDetail
        {
            get
            {
                return new MvxCommand<VideoResult>(video =>
                {
                    // A non-zero SelectedVideoId takes precedence over the tapped video.
                    DisplayItem(SelectedVideoId == 0 ? video.Id : SelectedVideoId);
                });
            }
        }

        public ICommand StartCustomWorkout
        {
            get
            {
                return new MvxCommand<VideoResult>(video =>
                {
                    CustomWorkoutScreen();
                });
            }
        }

        public ICommand EditCategoriesCommand
        {
            get
            {
                return new MvxCommand<VideoResult>(video =>
                {
                    EditCategories();
                });
            }
        }

        public ICommand ShowWeeklyGuideDetail
        {
            get
            {
                // Ignores the command parameter and opens SelectedVideoId, so that property must
                // be set before the command runs.
                return new MvxCommand<VideoResult>(video =>
                {
                    ShowWeeklyGuideVideo(SelectedVideoId);
                });
            }
        }

        #endregion
    }
}
