/*
 * Represents one entry in a program week's day list: a video, a workout, or a "DAY OFF"
 * placeholder. Its commands do not change the week themselves; they publish messenger messages
 * such as delete confirmation, removal, popup opened and add or remove workout, which week-level
 * listeners like ProgramListWeekModel act on. DisplayItem works out today's weekday and week
 * number from ProgramCreatedOn, and from those decides whether to open a detail page, open stats,
 * or publish an alert. Access depends on SecurityContext.UserRoleType matched against the per-role
 * Watch flags. A DetailOpenedMessage subscription keeps isDetailsOpen current, and that flag gates
 * the first navigation branch.
 */
using FenveTro.MVVM.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using System;
using System.Windows.Input;

namespace FenveTro.MVVM.Models
{
    public class ProgramListVideoModel : ViewModelWithOrdinal, IViewPermissions
    {
        /// <summary>
        /// Resolved from the IoC container when the instance is constructed, so the container must
        /// be set up before any item is created.
        /// </summary>
        readonly IMvxNavigationService navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        string videoName;

        private bool isEditing = true;
        private readonly MvxSubscriptionToken detailOpenedToken;

        public ProgramListVideoModel()
        {
            // Each instance keeps its token. Under MvvmCross's weak-reference
            // subscriptions, the handler lives only as long as the token.
            detailOpenedToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().SubscribeOnMainThread<Messages.DetailOpenedMessage>(OnDetailOpenedMessage);
        }


        public bool IsSaved { get; set; }
        public int Id { get; set; }
        public int? VideoId { get; set; }
        public int WeekId { get; set; }
        public int WeekNumber { get; set; }
        public int Ordinal { get; set; }
        public int Day { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedBy { get; set; }
        public DateTime? ModifiedOn { get; set; }
        public int? ModifiedBy { get; set; }
        public byte[] Timestamp { get; set; }
        public int? VideoDifficulty { get; set; }
        /// <summary>
        /// Used as a code, not a count. 0 means not completed, and -1 marks the "DAY OFF"
        /// placeholder that ProgramListWeekModel inserts. Any other non-zero value sends
        /// DisplayItem to the stats page.
        /// </summary>
        public int IsCompleted { get; set; }
        public int? WorkoutId { get; set; }
        /// <summary>
        /// Set to true by DisplayItem just before it navigates, and overwritten by every
        /// DetailOpenedMessage. While it is true, DisplayItem skips the permission-checked branch.
        /// </summary>
        public bool isDetailsOpen { get; set; }

        public bool TrialCanWatch { get; set; }
        public bool TrialCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool ExpCanSee { get; set; }

        public bool IsWeeklyGuide { get; set; }

        /// <summary>
        /// A role without a case, or a null role, matches the discard arm and gives false.
        /// </summary>
        public bool CanWatch
        {
            get
            {
                return SecurityContext.UserRoleType switch
                {
                    "Subscriber" => SubsCanWatch,
                    "Expired" => ExpCanWatch,
                    "Trial" => TrialCanWatch,
                    "Military" => MilitaryCanWatch,
                    _ => false,
                };
            }
        }

        /// <summary>
        /// The getter upper-cases the stored name and turns null into an empty string. The setter
        /// keeps the raw value, so "Day off" reads back as "DAY OFF".
        /// </summary>
        public string VideoName { get => videoName is not null ? videoName.ToUpper() : ""; set { videoName = value; RaisePropertyChanged(() => VideoName); } }

        public bool IsEditing { get => isEditing; set { isEditing = value; RaisePropertyChanged(() => IsEditing); } }

        int width = 380;
        public int Width { get => width; set { width = value; RaisePropertyChanged(() => Width); } }
        public DateTime ProgramCreatedOn { get; set; }

        /// <summary>
        /// A new command is built on every get. Its parameter is ignored because the command always
        /// acts on this item.
        /// </summary>
        public ICommand OpenDeleteConfirmation
        {
            get
            {
                return new MvxCommand<ProgramListVideoModel>(_ => SendDeleteMessage());
            }
        }

        /// <summary>
        /// VideoId takes precedence. A workout-only entry sends -1 as the video id together with
        /// its WorkoutId. An entry with neither id, such as a placeholder, publishes nothing.
        /// </summary>
        void SendDeleteMessage()
        {
            if (this.VideoId != null)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.DeleteConfirmMessage(this, this.VideoId.Value, this.WeekId, this.Day, null));
            }
            else if (this.WorkoutId != null)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.DeleteConfirmMessage(this, -1, this.WeekId, this.Day, this.WorkoutId));
            }
        }

        public ICommand DeleteVideo
        {
            get
            {
                return new MvxCommand<ProgramListVideoModel>(_ => DeleteItem());
            }
        }


        /// <summary>
        /// A workout-only entry passes -1. That is not 0, so DisplayItem still takes its main
        /// branch. An entry with neither id does nothing.
        /// </summary>
        public ICommand ShowWorkoutDetail
        {
            get
            {
                return new MvxCommand<ProgramListVideoModel>(_ => {
                    if (this.VideoId != null)
                    {
                        DisplayItem(this.VideoId.Value, this.Id);
                    }
                    else if (this.WorkoutId != null)
                    {
                        DisplayItem(-1, this.Id);
                    }
                }
                );
            }
        }

        /// <summary>
        /// Publishes VideoId as it is, possibly null. ProgramListWeekModel removes the first entry
        /// whose VideoId, WeekId, Day and IsCompleted all equal these values.
        /// </summary>
        void DeleteItem()
        {
            MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.VideoRemovedFromWeekMessage(this, this.VideoId, this.WeekId, this.Day, this.IsCompleted));
        }
        public ICommand OpenPopup
        {
            get
            {
                return new MvxCommand<ProgramListVideoModel>(_ =>
                {
                    OpenPopupList();
                });
            }
        }
        /// <summary>
        /// IsOpen is true here. ProgramListWeekModel copies it into its static IsPopupOpen, which
        /// blocks StartEditWeek from opening another popup.
        /// </summary>
        void OpenPopupList()
        {
            MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.PopupOpenedMessage(this, true, this.Day, this.WeekId, this.ProgramCreatedOn, this.WeekNumber));
        }

        void OnDetailOpenedMessage(Messages.DetailOpenedMessage obj)
        {
            this.isDetailsOpen = obj.IsOpen;
        }

        /// <summary>
        /// days is the number of whole days from the program's start date to today. dayofweek is
        /// today's weekday, with Sunday as 0. weeks is today's week number. For example, with a
        /// Wednesday start (3) and today 10 days later: days is 10, dayofweek is (3+3)%7 = 6, and
        /// weeks is (10+3)/7+1 = 2. For a Sunday 4 days after that start, dayofweek is 0, so the +1
        /// is skipped and weeks is (4+3)/7 = 1. IsDayPassed compares these values with this entry's
        /// Day and WeekNumber.
        /// </summary>
        public void DisplayItem(int videoId, int userProgramVideoId)
        {
            var d1 = DateTime.Now.Date;
            var d2 = this.ProgramCreatedOn.Date;
            var days = (d1 - d2).Days;

            int dow = (int)this.ProgramCreatedOn.DayOfWeek;                    //--day of week of start date
            int dayofweek = (days % 7 + (int)this.ProgramCreatedOn.DayOfWeek) % 7;          //--day of week for difference from start date
            int weeks = dayofweek > 0 ? (days + dow) / 7 + 1 : (days + dow) / 7;

            bool passedDay = Helpers.DateTimeExtensions.IsDayPassed(this.Day, this.WeekNumber, weeks, dayofweek);

            // Callers in this file pass either a real video id or -1, so this check fails only
            // when VideoId is 0.
            if (videoId != 0)
            {
                // The first branch covers a day that has not passed, with no detail page open, for
                // an entry not yet completed. Here the role flags decide between navigating and
                // raising an alert.
                if (!passedDay && !isDetailsOpen && this.IsCompleted == 0)
                {
                    // Makes the same role-to-flag match as CanWatch, written out in full. A null
                    // role goes to the alert.
                    if (SecurityContext.UserRoleType != null && ((SecurityContext.UserRoleType.Equals("Subscriber") && SubsCanWatch) || (SecurityContext.UserRoleType.Equals("Trial") && TrialCanWatch) || (SecurityContext.UserRoleType.Equals("Expired") && ExpCanWatch) || (SecurityContext.UserRoleType.Equals("Military") && MilitaryCanWatch)))
                    {
                        // Set before navigating, so a second tap cannot push another detail page
                        // until a DetailOpenedMessage resets the flag.
                        isDetailsOpen = true;
                        if (IsWeeklyGuide)
                        {
                            navigationService.Navigate<ViewModels.PriverenDetailsViewModel, object>(new { videoId = videoId, userProgramVideoId = userProgramVideoId, IsWeeklyGuide = IsWeeklyGuide }, null, default);
                        }
                        else
                        {
                            navigationService.Navigate<ViewModels.VideosDetailViewModel, object>(new { videoId = videoId, userProgramVideoId = userProgramVideoId, videoType = 1 }, null, default);
                        }
                    }
                    else
                    {
                        MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.AlertMessage(this, SecurityContext.UserRoleType));
                    }
                }
                else
                {
                    // Reached when the day has passed, a detail page is open, or the entry is
                    // completed. Navigation happens only for a passed day or for today's weekday,
                    // and this branch does not consult the role flags.
                    if (passedDay || Day == dayofweek)
                    {
                        if (this.IsCompleted == 0)
                        {
                            if (IsWeeklyGuide)
                            {
                                navigationService.Navigate<ViewModels.PriverenDetailsViewModel, object>(new { videoId = videoId, userProgramVideoId = userProgramVideoId, IsWeeklyGuide = IsWeeklyGuide }, null, default);
                            }
                            else
                            {
                                navigationService.Navigate<ViewModels.VideosDetailViewModel, object>(new { videoId = videoId, userProgramVideoId = userProgramVideoId }, null, default);
                            }
                        }
                        else
                        {
                            // A completed entry must have a WorkoutId. If it is null, .Value
                            // throws InvalidOperationException.
                            var workoutId = this.WorkoutId.Value;
                            navigationService.Navigate<ViewModels.StatsViewModel, object>(new { workoutId }, null, default);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Created once and cached in saveWorkoutToWeekCommand. The lambda reads the properties
        /// when it executes, so the published snapshot reflects the values at that moment, with
        /// VideoName already upper-cased.
        /// </summary>
        public ICommand AddWorkoutToWeek
        {
            get
            {
                saveWorkoutToWeekCommand = saveWorkoutToWeekCommand ?? new MvxCommand(() => { MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.AddWorkoutToTheWeekMessage(this, new MyProgram.UserProgramVideos { Id = Id, VideoId = VideoId, DayNumber = Day, UserProgramWeekId = WeekId, VideoName = VideoName, Ordinal = Ordinal, WorkoutId = WorkoutId, VideoDifficulty = VideoDifficulty, IsWeeklyGuide = IsWeeklyGuide })); });
                return saveWorkoutToWeekCommand;
            }
        }

        MvxCommand saveWorkoutToWeekCommand;
        MvxCommand removeWorkoutFromWeekCommand;
        public ICommand RemoveWorkoutFromWeek
        {
            get
            {
                // Replacing a null VideoId with -1 changes this instance permanently. Afterwards
                // VideoId.HasValue is true, so SendDeleteMessage and ShowWorkoutDetail treat the
                // entry as having video -1.
                removeWorkoutFromWeekCommand = removeWorkoutFromWeekCommand ?? new MvxCommand(() => { if (this.VideoId == null) this.VideoId = -1; MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Messages.RemoveWorkoutFromTheWeekMessage(this, this.VideoId.Value, this.WeekId, this.Day, this.IsCompleted)); });
                return removeWorkoutFromWeekCommand;
            }
        }
    }
}
