/*
 * Backs a popup that edits one week of a user's program. GetMyProgram downloads the week named by
 * WeekId, pads days 0 to 6 with "DAY OFF" rows and numbers each day's workouts. It then loads the
 * workouts the user's role may watch into Videos, which VideosFiltered narrows by
 * SearchStringForWorkouts. After the first load, messenger subscriptions add workouts to
 * SelectedWeek or remove them from it. SaveWeekCommand and SaveWeek send the week through Save,
 * which reports the outcome in HasException and IsSaved, so GetMyProgram has to fill ProgramModel
 * and SelectedWeek before either save is used.
 */
using FenveTro.MVVM.Helpers;
using MvvmCross;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FenveTro.MVVM.ViewModels
{
    public class WorkoutsWeekPopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the IoC container when the view model is created; it is only used for the
        /// two subscriptions made in GetMyProgram.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

        private bool hasException;
        /// <summary>
        /// Raises a change notification only when set to true, so bindings are not told when
        /// GetMyProgram or Save clears it.
        /// </summary>
        public bool HasException
        {
            get => hasException;
            set
            {
                hasException = value;
                if (value) { RaisePropertyChanged(() => HasException); }
            }
        }

        private bool isSaved;
        /// <summary>
        /// Raises no notification; VideosFiltered reads it again on each access.
        /// </summary>
        public string SearchStringForWorkouts { get; set; }
        /// <summary>
        /// Notifies only on true, like HasException; Save sets it when PostWeek returned a week.
        /// </summary>
        public bool IsSaved
        {
            get { return isSaved; }
            set
            {
                isSaved = value;
                if (value) { RaisePropertyChanged(() => IsSaved); }
            }
        }

        public int WeekId { get; set; }

        /// <summary>
        /// Kept in fields so each subscription is made once and stays alive, since MvvmCross drops
        /// a subscription whose token is garbage collected.
        /// </summary>
        private MvxSubscriptionToken addedToken;
        private MvxSubscriptionToken removedToken;

        /// <summary>The program whose week is edited; GetMyProgram fills it with the week WeekId.</summary>
        public UserProgramModel UserProgramModel { get; set; }

        /// <summary>
        /// Copied from WeekId by GetMyProgram; SelectedWeek and both message handlers look it up.
        /// </summary>
        public int SelectedWeekId { get; set; }

        /// <summary>The week of UserProgramModel with the id SelectedWeekId; null when there is none.</summary>
        public UserProgramWeeks SelectedWeek => UserProgramModel?.ProgramDetails?.UserProgramWeeks?.FirstOrDefault(x => x.Id == SelectedWeekId);

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);

            // The id is read here only on Android; on other platforms WeekId keeps the value set
            // through its public setter, 0 if none. int.Parse throws on an id that is not a whole
            // number.
            if (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android)
            {
                if (dictionaryParams.ContainsKey("id"))
                {
                    WeekId = int.Parse(dictionaryParams["id"]);
                }
            }
        }

        private ProgramListWeekModel programModel;
        public ProgramListWeekModel ProgramModel

        {
            get { return programModel; }
            set
            {
                programModel = value;

                RaisePropertyChanged(() => ProgramModel);
            }
        }

        private List<VideoResult> videos;
        public List<VideoResult> Videos
        {
            get { return videos; }
            set
            {
                videos = value;
                RaisePropertyChanged(() => Videos);
            }
        }

        private List<VideoResult> videosFiltered;
        public List<VideoResult> VideosFiltered
        {
            get
            {
                // The filter is rebuilt on every read and is not cached. It matches the search
                // text against the title or the joined tags, ignoring case. Before Videos is set
                // the list is empty, and an unset search text matches every video.
                var search = (SearchStringForWorkouts ?? string.Empty).ToLower();
                videosFiltered = (videos ?? new List<VideoResult>()).Where(x => x.FormattedTitle.ToLower().Contains(search) || x.JoinedTags.ToLower().Contains(search)).ToList();

                return videosFiltered;
            }
            // A value set here is replaced on the next read, because the getter always rebuilds
            // the list.
            set
            {
                videosFiltered = value;
                RaisePropertyChanged(() => VideosFiltered);
            }
        }

        public async Task GetMyProgram()
        {
            try
            {
                HasException = false;

                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    string url = $"api/userprograms/getuserprogramweek?weekId={WeekId}&version=1";

                    HttpResponseMessage response = await client.Client.GetAsync(url);
                    // Any status other than 200 becomes an exception carrying the status name, so
                    // the catch below sets HasException and logs it.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }
                    else
                    {
                        string jsonString = response.Content.ReadAsStringAsync().Result;
                        var items = JsonBaseConverter.DeserializeObject<ProgramListModel>(jsonString);
                        // The same answer carries the week as the screens show it (ProgramDetails).
                        UserProgramModel = JsonBaseConverter.DeserializeObject<UserProgramModel>(jsonString);
                        SelectedWeekId = WeekId;
                        // The ??= subscribes only on the first successful load, so calling
                        // GetMyProgram again does not add workouts twice. The handler looks up
                        // SelectedWeek when the message arrives and adds only workouts whose
                        // UserProgramWeekId equals SelectedWeekId.
                        addedToken ??= messenger.Subscribe<ShouldUpdateViewMesage>(m => { if (m.WorkoutToAdd != null && m.WorkoutToAdd.UserProgramWeekId == SelectedWeekId) SelectedWeek?.AddWorkout(m.WorkoutToAdd); });
                        // Removes only when the message sender is a UserProgramVideos.
                        removedToken ??= messenger.Subscribe<RemoveWorkoutFromTheWeekMessage>(m => { if (m.Sender is UserProgramVideos workout) SelectedWeek?.RemoveWorkout(workout); });

                        var currentWeek = items.UserProgramWeeks.Where(x => x.Id == WeekId);
                        foreach (ProgramListWeekModel weekVM in currentWeek)
                        {
                            weekVM.ProgramCreatedOn = items.CreatedOn;

                            // Days are walked from 0 to 6 in order, so when a day is missing,
                            // every earlier day already has at least one row, real or DAY OFF, and
                            // the lookup of the previous day's last row finds one. Example: rows
                            // for days [0, 0, 2] become [0, 0, off1, 2, off3, off4, off5, off6].
                            for (int i = 0; i < 7; i++)
                            {
                                if (!weekVM.ProgramVideos.Any(x => x.Day == i))
                                {
                                    int previousDay = i - 1;
                                    // Day 0 has no previous day, so its DAY OFF row goes to index
                                    // 0.
                                    int indexOfPreviousDayLast = previousDay == -1 ? -1
                                        : weekVM.ProgramVideos.ToList().LastIndexOf(weekVM.ProgramVideos.Last(pv => pv.Day == previousDay));
                                    // The placeholder has Id 0 and IsCompleted -1 and is marked
                                    // saved; SaveCore sends it with the real rows.
                                    weekVM.ProgramVideos.Insert(indexOfPreviousDayLast + 1, new ProgramListVideoModel
                                    {
                                        Day = i,
                                        Id = 0,
                                        WeekId = weekVM.Id,
                                        VideoName = "DAY OFF",
                                        IsCompleted = -1,
                                        ProgramCreatedOn = items.CreatedOn,
                                        WeekNumber = weekVM.Number,
                                        IsSaved = true
                                    });
                                }
                                else
                                {
                                    // Ordinals restart at 0 for each day and follow the rows'
                                    // current order, so a day with three workouts gets 0, 1 and 2.
                                    var videosOfDay = weekVM.ProgramVideos.Where(x => x.Day == i);
                                    int m = 0;

                                    foreach (var item in videosOfDay)
                                    {
                                        item.Ordinal = m;
                                        m++;
                                    }
                                }
                            }
                        }

                        // A failure inside WorkoutsViewModel is only logged here, and the method
                        // goes on with whatever GetVideosOnly returned.
                        WorkoutsViewModel vm = Mvx.IoCProvider.IoCConstruct<WorkoutsViewModel>();

                        var categorized = await vm.GetVideosOnly();

                        if (vm.HasException) { Logger.Track("WorkoutsWeekPopupViewModel: Couldn't get workout list for adding to editable week list.", null); }

                        // The role picks the permission flag: "Expired" uses ExpCanWatch, "Trial"
                        // uses TrialCanWatch, and any other role, null included, uses
                        // SubsCanWatch. DistinctBy keeps one entry per Id, because the same video
                        // can appear under several categories.
                        switch (SecurityContext.UserRoleType)
                        {
                            case "Expired":
                                Videos = categorized.CategorizedVideos.SelectMany(x => x.Videos).Where(v => v.ExpCanWatch).DistinctBy(v => v.Id)
                                    .ToList();
                                AddVideosTags(Videos, categorized.CategorizedVideos);
                                break;
                            case "Trial":
                                Videos = categorized.CategorizedVideos.SelectMany(x => x.Videos).Where(v => v.TrialCanWatch).DistinctBy(v => v.Id)
                                    .ToList();
                                AddVideosTags(Videos, categorized.CategorizedVideos);
                                break;
                            default:
                                Videos = categorized.CategorizedVideos.SelectMany(x => x.Videos).Where(v => v.SubsCanWatch).DistinctBy(v => v.Id)
                                    .ToList();
                                AddVideosTags(Videos, categorized.CategorizedVideos);
                                break;
                        }

                        // ProgramModel is the week padded above. SelectedWeek is computed, so its
                        // notification is raised by hand once UserProgramModel and SelectedWeekId
                        // are both in place.
                        ProgramModel = items.UserProgramWeeks.FirstOrDefault(x => x.Id == WeekId);
                        RaisePropertyChanged(() => SelectedWeek);
                    }
                }
            }
            catch (Exception ex)
            {
                // Setting true raises the notification; the error is logged as a warning and not
                // rethrown.
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        /// <summary>
        /// Replaces each video's Tags with the tags found for its Id in the categorized list; does
        /// nothing when the list is null.
        /// </summary>
        private void AddVideosTags(List<VideoResult> videosWithoutTags, IEnumerable<CategorizedVideoResult> allTaggedVideos)
        {
            if (videosWithoutTags != null)
            {
                foreach (var item in videosWithoutTags)
                {
                    item.Tags = AllWorkoutsResult.SetupTagsForVideo(item.Id, allTaggedVideos);
                }
            }
        }

        MvxCommand saveWeekCommand;
        /// <summary>
        /// Built once on first read; the command discards the week that SaveCore returns.
        /// </summary>
        public ICommand SaveWeekCommand => saveWeekCommand = saveWeekCommand ?? new MvxCommand(() => SaveCore());

        public ProgramWeekEditModel SaveCore()
        {
            // Sends each row of ProgramModel, DAY OFF rows included, with only Id, Day, Ordinal
            // and VideoId. When WeekId is 0, the week id is taken from the first row's WeekId.
            return Save(() => new { weekId = WeekId == 0 ? ProgramModel.ProgramVideos[0].WeekId : WeekId, programVideos = ProgramModel.ProgramVideos.Select(x => new { x.Id, x.Day, x.Ordinal, x.VideoId })});
        }

        /// <summary>
        /// Saves SelectedWeek (its UserProgramVideosList, "DAY OFF" rows included) as SaveCore does:
        /// blocks, and returns the saved week or null with HasException.
        /// </summary>
        public ProgramWeekEditModel SaveWeek()
        {
            return Save(() => WeekRows(SelectedWeek));
        }

        /// <summary>PostWeek with IsSaved (a week came back) and HasException (the save failed).</summary>
        private ProgramWeekEditModel Save(Func<object> programToWeekSave)
        {
            // Both flags are cleared before posting, without notification since their setters
            // notify only on true, and are then set from PostWeek's result; IsSaved ends true only
            // when a week came back.
            IsSaved = false;
            HasException = false;
            var (failed, saved) = PostWeek(programToWeekSave);
            HasException = failed;
            IsSaved = saved != null;
            return saved;
        }
    }
}
