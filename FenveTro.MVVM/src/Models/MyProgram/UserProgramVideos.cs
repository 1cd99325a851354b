using System;
using FenveTro.MVVM.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Models.MyProgram
{
    /// <summary>
    /// One workout of a program day (DayNumber) in the week UserProgramWeekId; VideoId is null
    /// for a workout without a video and for a "DAY OFF" row (Id 0, CompletionStatus NotStarted).
    /// CreatedOn is the program's start, which the screens count weeks from. The commands publish
    /// the messages the week editors act on.
    /// </summary>
    public class UserProgramVideos : ViewModelWithOrdinal
    {
        private IMvxCommand deleteVideo;
        private IMvxCommand openDeleteConfirmation;
        private IMvxCommand openPopup;
        private IMvxCommand addWorkoutToWeek;

        public int Id { get; set; }
        public int? VideoId { get; set; }
        public int? WorkoutId { get; set; }
        public int UserProgramWeekId { get; set; }
        public int DayNumber { get; set; }
        public string VideoName { get; set; }
        public int? VideoDifficulty { get; set; }
        public bool IsWeeklyGuide { get; set; }
        public DateTime CreatedOn { get; set; }
        public WorkoutCompletionStatusEnum CompletionStatus { get; set; }
        public UserProgramDays UserProgramDays { get; set; }

        /// <summary>Takes this workout off its week (RemoveWorkoutFromTheWeekMessage; the week popup removes it).</summary>
        public IMvxCommand DeleteVideo => deleteVideo ??= new MvxCommand(() =>
            Publish(new RemoveWorkoutFromTheWeekMessage(this, VideoId ?? -1, UserProgramWeekId, DayNumber, (int)CompletionStatus)));

        /// <summary>Asks the week popup to confirm the delete; -1 and the WorkoutId for a workout without a video.</summary>
        public IMvxCommand OpenDeleteConfirmation => openDeleteConfirmation ??= new MvxCommand(() =>
        {
            if (VideoId != null || WorkoutId != null)
                Publish(new DeleteConfirmMessage(this, VideoId ?? -1, UserProgramWeekId, DayNumber, VideoId == null ? WorkoutId : null));
        });

        /// <summary>Opens the week popup's workout list to add a workout to this row's day.</summary>
        public IMvxCommand OpenPopup => openPopup ??= new MvxCommand(() =>
            Publish(new PopupOpenedMessage(this, true, DayNumber, UserProgramWeekId, CreatedOn)));

        /// <summary>Adds the workout chosen in the workouts list to this row's day (the my-program popup).</summary>
        public IMvxCommand AddWorkoutToWeek => addWorkoutToWeek ??= new MvxCommand(() =>
            Publish(new AddWorkoutToTheWeekMessage(this, this)));

        private static void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(message);
        }
    }
}
