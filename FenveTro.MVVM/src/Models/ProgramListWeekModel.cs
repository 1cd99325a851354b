/*
 * Holds one week of a user's program as a list of entries ordered by day and ordinal, and keeps
 * that list in step by handling messenger messages published by ProgramListVideoModel items and by
 * popups. When a removal empties a day, the week inserts a "DAY OFF" placeholder (IsCompleted -1,
 * no VideoId); an added video at ordinal 0 replaces that placeholder, and a cancel message
 * restores a supplied list. Every week instance receives every message, so the handlers filter on
 * Id. The static IsPopupOpen is shared by all weeks and gates opening the week-editing popup.
 * ProgramVideos must be assigned before ProgramCreatedOn and before any message arrives, because
 * both paths dereference it.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenveTro.MVVM.Models
{
    public class ProgramListWeekModel : MvxViewModel<object>
    {
        /// <summary>
        /// The tokens are held for the instance's lifetime. MvvmCross messenger subscriptions are
        /// weak by default and end once their token is collected.
        /// </summary>
        readonly MvxSubscriptionToken token;
        readonly MvxSubscriptionToken token2;
        readonly MvxSubscriptionToken token3;
        readonly MvxSubscriptionToken token4;

        private void UnsubscribeTokens()
        {
            if (token != null)
                messenger.Unsubscribe<Messages.VideoRemovedFromWeekMessage>(token);
            if (token2 != null)
                messenger.Unsubscribe<Messages.ShouldUpdateViewMesage>(token2);
            if (token3 != null)
                messenger.Unsubscribe<Messages.PopupOpenedMessage>(token3);
            if (token4 != null)
                messenger.Unsubscribe<Messages.ShouldCancelViewMesage>(token4);
        }
        readonly MvvmCross.Base.IMvxJsonConverter jsonConverter = Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxJsonConverter>();
        readonly IMvxNavigationService navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

        /// <summary>
        /// Handlers are registered for the main thread, so the ObservableCollection is changed on
        /// the UI thread.
        /// </summary>
        public ProgramListWeekModel()
        {
            token = messenger.SubscribeOnMainThread<Messages.VideoRemovedFromWeekMessage>(OnVideoRemovedFromWeekMessage);
            token2 = messenger.SubscribeOnMainThread<Messages.ShouldUpdateViewMesage>(OnVideoAddedMessage);
            token3 = messenger.SubscribeOnMainThread<Messages.PopupOpenedMessage>(PopupStatusChange);
            token4 = messenger.SubscribeOnMainThread<Messages.ShouldCancelViewMesage>(RestoreWeek);
        }

        /// <summary>
        /// Serializing and then deserializing turns an anonymous parameter into a string
        /// dictionary. If that fails, a warning is logged, an empty dictionary is used, and WeekId
        /// keeps its value.
        /// </summary>
        public override void Prepare(object parameter)
        {
            base.Prepare();
            try
            {
                this.dictionaryParams = jsonConverter.DeserializeObject<Dictionary<string, string>>(jsonConverter.SerializeObject(parameter));
            }
            catch (Exception ex)
            {
                Helpers.Logger.Report(ex, properties: null, Helpers.LoggerSeverity.Warning);
                this.dictionaryParams = new Dictionary<string, string>();
            }

            if (this.dictionaryParams.ContainsKey("id"))
            {
                // int.Parse is outside the try block, so a non-numeric "id" value throws
                // FormatException to the caller.
                this.WeekId = int.Parse(this.dictionaryParams["id"]);
            }
        }
        /// <summary>
        /// Id is the value that the message handlers, ProgramVids and DisplayLayouts compare
        /// against. WeekId is set only by Prepare.
        /// </summary>
        public int Id { get; set; }
        public int ProgramId { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedBy { get; set; }
        public DateTime? ModifiedOn { get; set; }
        public int? ModifiedBy { get; set; }
        public byte[] Timestamp { get; set; }
        public int WeekId { get; set; }
        /// <summary>
        /// Static, so it is shared by every week. An open popup started from any week blocks
        /// DisplayLayouts in all of them until a PopupOpenedMessage clears it.
        /// </summary>
        public static bool IsPopupOpen { get; set; }


        DateTime programCreatedOn;
        /// <summary>
        /// The setter copies the date into each entry already in the list, so ProgramVideos must be
        /// assigned first; a null list makes the foreach throw NullReferenceException. Entries
        /// added to the list later do not receive the date from here.
        /// </summary>
        public DateTime ProgramCreatedOn
        {
            get => programCreatedOn;
            set
            {
                programCreatedOn = value;
                foreach (var video in ProgramVideos)
                {
                    video.ProgramCreatedOn = ProgramCreatedOn;
                }
            }
        }

        bool isEditing = true;
        public bool IsEditing { get => isEditing; set { isEditing = value; RaisePropertyChanged(() => IsEditing); } }


        Scaling scaling = new Scaling(80);
        public Scaling CurrentScaling { get => scaling; set { scaling = value; RaisePropertyChanged(() => CurrentScaling); } }

        /// <summary>
        /// Scratch position used only by OnVideoRemovedFromWeekMessage. A value of -1 makes the
        /// next insert go to index 0.
        /// </summary>
        int insertionIndex;

        Dictionary<string, string> dictionaryParams;
        System.Collections.ObjectModel.ObservableCollection<ProgramListVideoModel> programVideos;
        public System.Collections.ObjectModel.ObservableCollection<ProgramListVideoModel> ProgramVideos
        {
            // Assigning null clears the list without raising PropertyChanged.
            get => programVideos; set
            {
                if (value == null)
                {
                    programVideos = null;
                    return;
                }
                // Builds a new collection sorted by Day and then Ordinal, so the handlers' index
                // arithmetic can assume each day's entries are contiguous. Later changes to the
                // source sequence do not reach it.
                programVideos = new System.Collections.ObjectModel.ObservableCollection<ProgramListVideoModel>(value.OrderBy(x => x.Day).ThenBy(x => x.Ordinal));

                foreach (var video in ProgramVideos)
                {
                    // Stamps the week Number onto every entry, so Number must be set before the
                    // list is assigned.
                    video.WeekNumber = Number;
                }
                RaisePropertyChanged(() => ProgramVideos);
            }
        }

        /// <summary>
        /// Returns a fresh filtered and sorted copy on each read. Entries whose WeekId differs from
        /// Id are left out, and edits to the copy do not touch ProgramVideos.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProgramListVideoModel> ProgramVids
        {
            get
            {
                return new System.Collections.ObjectModel.ObservableCollection<ProgramListVideoModel>(ProgramVideos.Where(x => x.WeekId == Id).OrderBy(x => x.Day).ThenBy(x => x.Ordinal));
            }
        }

        public System.Windows.Input.ICommand ShowWorkoutDetail
        {
            get
            {
                // Unlike the entry's own command, this one ignores workout-only entries, which
                // have no VideoId.
                return new MvxCommand<ProgramListVideoModel>(video =>
                {
                    if (video.VideoId.HasValue) DisplayItem(video.VideoId.Value);
                }
                );
            }
        }
        public System.Windows.Input.ICommand StartEditWeek
        {
            get
            {
                return new MvxCommand<ProgramListVideoModel>(_ =>
                {
                    DisplayLayouts();
                }
                );
            }
        }
        void DisplayLayouts()
        {
            if (!IsPopupOpen)
            {
                // The flag is set before navigating, so repeated taps open only one popup. It goes
                // back to false only through a PopupOpenedMessage with IsOpen false.
                IsPopupOpen = true;
                navigationService.Navigate<ViewModels.WorkoutsWeekPopupViewModel, object>(new { weekId = Id }, null, default);
            }
        }
        public void DisplayItem(int videoId)
        {
            if (videoId != 0) navigationService.Navigate<ViewModels.VideosDetailViewModel, object>(new { videoId }, null, default);
        }

        /// <summary>
        /// Refills the existing collection instead of replacing it, so bound views keep their
        /// reference. The restored items are neither re-sorted nor stamped with WeekNumber.
        /// </summary>
        void RestoreWeek(Messages.ShouldCancelViewMesage obj)
        {
            if (obj == null)
                return;
            if (this.Id == obj.WeekId)
            {
                this.ProgramVideos.Clear();
                foreach (var v in obj.VideoToAdd)
                {
                    this.ProgramVideos.Add(v);
                }
                this.RaiseAllPropertiesChanged();
            }
        }
        void PopupStatusChange(Messages.PopupOpenedMessage obj)
        {
            IsPopupOpen = obj.IsOpen;
        }
        /// <summary>
        /// An item with Ordinal 0 is meant to be the day's first entry. It is placed only if that
        /// day has a "DAY OFF" placeholder, taking the placeholder's index and then removing the
        /// placeholder. Otherwise nothing is inserted.
        /// </summary>
        void OnVideoAddedMessage(Messages.ShouldUpdateViewMesage obj)
        {
            if (this.Id == obj.VideoToAdd?.WeekId)
            {
                obj.VideoToAdd.IsSaved = true;
                if (obj.VideoToAdd.Ordinal == 0)
                {
                    var programDayOff = ProgramVideos.FirstOrDefault(x => x.Day == obj.VideoToAdd.Day && x.IsCompleted == -1);
                    if (programDayOff != null)
                    {
                        var programToInsert = ProgramVideos.IndexOf(programDayOff);
                        ProgramVideos.Insert(programToInsert, obj.VideoToAdd);
                        ProgramVideos.Remove(programDayOff);
                    }
                }
                else
                {
                    // Finds the day's highest-ordinal entry. If the day has no entry at all,
                    // nothing is inserted.
                    var programToInsert = ProgramVideos.Where(x => x.Day == obj.VideoToAdd.Day).OrderByDescending(x => x.Ordinal).FirstOrDefault();

                    if (programToInsert != null)
                    {
                        var indexOf = ProgramVideos.IndexOf(programToInsert);
                        // If that entry is a placeholder, the new item replaces it at the same
                        // index and becomes ordinal 0. For example, adding Ordinal 2 to an empty
                        // Day 4 turns it into Day 4's only entry, at ordinal 0.
                        if (programToInsert.IsCompleted == -1 && !programToInsert.VideoId.HasValue)
                        {
                            ProgramVideos.Remove(programToInsert);
                            obj.VideoToAdd.Ordinal = 0;
                            ProgramVideos.Insert(indexOf, obj.VideoToAdd);
                        }
                        else
                        {
                            // Inserts right after the day's highest-ordinal entry, which in the
                            // sorted list is the end of that day's block.
                            ProgramVideos.Insert(indexOf + 1, obj.VideoToAdd);
                        }
                    }
                }
                this.RaiseAllPropertiesChanged();
            }
        }
        void OnVideoRemovedFromWeekMessage(Messages.VideoRemovedFromWeekMessage message)
        {
            if (Id == message.WeekId)
            {
                // Removes only the first entry matching all four fields, so duplicate entries are
                // taken one per message.
                var pv = ProgramVideos.FirstOrDefault(v => v.VideoId == message.VideoId && v.WeekId == message.WeekId && v.Day == message.Day && v.IsCompleted == message.IsCompleted);
                if (pv != null)
                {
                    this.ProgramVideos.Remove(pv);
                    // When the day is now empty, a placeholder is inserted right after the
                    // previous day's last entry. For example, if the Day 2 entries sit at indexes
                    // 4 and 5, the Day 3 placeholder goes to index 6. Day 0 uses -1, which puts
                    // the placeholder at index 0.
                    if (ProgramVideos.All(x => x.Day != message.Day))
                    {
                        int previousDay = message.Day - 1;

                        if (previousDay.Equals(-1))
                        {
                            insertionIndex = -1;
                        }
                        else
                        {
                            ProgramListVideoModel? lastProgramVideoOfPreviousDay = ProgramVideos.LastOrDefault(pv => pv.Day == previousDay);
                            if (lastProgramVideoOfPreviousDay != null)
                            {
                                insertionIndex = this.ProgramVideos.ToList().LastIndexOf(lastProgramVideoOfPreviousDay);

                            }
                            else
                            {
                                // This query matches the same entries as LastOrDefault, so it also
                                // yields null. LastIndexOf(null) then returns -1, and the
                                // placeholder goes to index 0.
                                var lastVideoOfPreviousDay = ProgramVideos.Where(pv => pv.Day == previousDay).OrderByDescending(x => x.Ordinal).FirstOrDefault();
                                insertionIndex = this.ProgramVideos.ToList().LastIndexOf(lastVideoOfPreviousDay);

                            }
                        }

                        this.ProgramVideos.Insert(insertionIndex + 1, new ProgramListVideoModel() { Day = message.Day, Id = 0, WeekId = message.WeekId, VideoName = "DAY OFF", IsCompleted = -1, ProgramCreatedOn = ProgramCreatedOn, WeekNumber = Number });
                    }
                    else if (pv.Ordinal == 0)
                    {
                        // If the removed entry was the day's ordinal-0 item, the day's next entry
                        // is swapped for a copy with Ordinal 0 at the same index. First cannot
                        // fail here, because the All check showed the day still has entries.
                        var sameDayVideo = ProgramVideos.First(x => x.Day == message.Day);
                        insertionIndex = this.ProgramVideos.ToList().IndexOf(sameDayVideo);

                        // The copy carries only the listed properties. IsWeeklyGuide, IsSaved,
                        // Timestamp and audit fields return to their defaults.
                        ProgramListVideoModel objectToInsert = new()
                        {
                            Day = sameDayVideo.Day,
                            Id = sameDayVideo.Id,
                            WeekId = sameDayVideo.WeekId,
                            Ordinal = 0,
                            VideoName = sameDayVideo.VideoName,
                            VideoId = sameDayVideo.VideoId,
                            IsCompleted = sameDayVideo.IsCompleted,
                            ProgramCreatedOn = sameDayVideo.ProgramCreatedOn,
                            WeekNumber = sameDayVideo.WeekNumber,
                            SubsCanSee = sameDayVideo.SubsCanSee,
                            SubsCanWatch = sameDayVideo.SubsCanWatch,
                            MilitaryCanSee = sameDayVideo.MilitaryCanSee,
                            MilitaryCanWatch = sameDayVideo.MilitaryCanWatch,
                            TrialCanSee = sameDayVideo.TrialCanSee,
                            TrialCanWatch = sameDayVideo.TrialCanWatch,
                            ExpCanSee = sameDayVideo.ExpCanSee,
                            ExpCanWatch = sameDayVideo.ExpCanWatch,
                            WorkoutId = sameDayVideo.WorkoutId,
                            VideoDifficulty = sameDayVideo.VideoDifficulty,
                        };

                        this.ProgramVideos.Remove(sameDayVideo);
                        this.ProgramVideos.Insert(insertionIndex, objectToInsert);
                    }

                    this.RaiseAllPropertiesChanged();
                    // Saving runs on the thread pool through a new popup view model pointed at
                    // this week, so SaveCore and PostProcess run off the main thread.
                    if (message.ShouldSaved)
                    {
                        var weekPopupViewModel = new ViewModels.WorkoutsWeekPopupViewModel();

                        weekPopupViewModel.ProgramModel = this;
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            var result = weekPopupViewModel.SaveCore();
                            message.PostProcess?.Invoke(result);
                        });
                    }
                }
            }
        }
    }
}
