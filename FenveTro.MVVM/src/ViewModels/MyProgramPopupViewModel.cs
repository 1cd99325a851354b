using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Adds a workout chosen in the workouts list (WorkoutToAddProgram) to a day of the user's
    /// program: a row's AddWorkoutToWeek (AddWorkoutToTheWeekMessage) puts it on that row's day
    /// and publishes SaveWeeksMyProgramPopupMessage, on which the screen saves the weeks.
    /// </summary>
    public class MyProgramPopupViewModel : BaseViewModel
    {
        private MvxSubscriptionToken addToken;
        private UserProgramModel userProgramModel;
        private ObservableCollection<UserProgramVideos> programVideos = new ObservableCollection<UserProgramVideos>();
        private int presentedWeekNumber;

        public UserProgramModel UserProgramModel
        {
            get => userProgramModel;
            set => SetProperty(ref userProgramModel, value);
        }

        /// <summary>Index of the shown week in ProgramDetails.UserProgramWeeks (0 = week 1).</summary>
        public int PresentedWeekNumber
        {
            get => presentedWeekNumber;
            set => SetProperty(ref presentedWeekNumber, value);
        }

        public int ProgramWeekCount { get; private set; }

        /// <summary>The rows of the shown week (its UserProgramVideosList).</summary>
        public ObservableCollection<UserProgramVideos> ProgramVideos
        {
            get => programVideos;
            set => SetProperty(ref programVideos, value);
        }

        /// <summary>The workout to add; its VideoId, VideoName, VideoDifficulty, IsWeeklyGuide and CreatedOn are used.</summary>
        public UserProgramVideos WorkoutToAddProgram { get; set; }

        /// <summary>Loads the user's program and shows its current week; HasException on failure.</summary>
        public async Task GetMyProgramAsync()
        {
            HasException = false;
            SessionContext.StatusCode = 200;
            var program = await Task.Run(GetUserProgram);
            if (program == null)
                return;
            UserProgramModel = program;
            ProgramWeekCount = program.ProgramDetails?.UserProgramWeeks?.Count ?? 0;
            PresentedWeekNumber = Math.Max(0, Math.Min(GetCurrentWeekNumber(), ProgramWeekCount) - 1);
            ProgramVideos = GetProgramVideos(PresentedWeekNumber);
            addToken ??= Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<AddWorkoutToTheWeekMessage>(m => AddWorkout(m.CurrentDayWorkout));
        }

        /// <summary>The number (from 1) of the week today is in; 1 when no week is current.</summary>
        public int GetCurrentWeekNumber()
        {
            return UserProgramModel?.ProgramDetails?.UserProgramWeeks?.FirstOrDefault(x => x.IsCurrent)?.WeekNumber ?? 1;
        }

        /// <summary>The rows of the week at the index (0 = week 1); empty when there is none.</summary>
        public ObservableCollection<UserProgramVideos> GetProgramVideos(int weekIndex)
        {
            var weeks = UserProgramModel?.ProgramDetails?.UserProgramWeeks;
            return weeks != null && weekIndex >= 0 && weekIndex < weeks.Count ? weeks[weekIndex].UserProgramVideosList : new ObservableCollection<UserProgramVideos>();
        }

        /// <summary>Saves the week (blocks); null with HasException when that failed.</summary>
        public ProgramWeekEditModel SaveProgramWeeks(UserProgramWeeks week)
        {
            var (failed, saved) = PostWeek(() => WeekRows(week));
            HasException = failed;
            return saved;
        }

        private void AddWorkout(UserProgramVideos row)
        {
            var week = UserProgramModel?.ProgramDetails?.UserProgramWeeks?.FirstOrDefault(x => x.Id == row?.UserProgramWeekId);
            if (week == null || WorkoutToAddProgram == null || row.UserProgramDays?.IsPassed == true)
                return;
            week.AddWorkout(new UserProgramVideos
            {
                VideoId = WorkoutToAddProgram.VideoId,
                VideoName = WorkoutToAddProgram.VideoName,
                VideoDifficulty = WorkoutToAddProgram.VideoDifficulty,
                IsWeeklyGuide = WorkoutToAddProgram.IsWeeklyGuide,
                CreatedOn = WorkoutToAddProgram.CreatedOn,
                UserProgramWeekId = week.Id,
                DayNumber = row.DayNumber,
                UserProgramDays = row.UserProgramDays,
                Ordinal = week.UserProgramVideosList.Count(x => x.DayNumber == row.DayNumber && !UserProgramWeeks.IsDayOff(x)),
                CompletionStatus = WorkoutCompletionStatusEnum.Ready
            });
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new SaveWeeksMyProgramPopupMessage(this));
        }
    }
}
