using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>
    /// A workout was picked to be added to its day: VideoToAdd (WeekId, Day and Ordinal) for the
    /// ProgramList week models, WorkoutToAdd (UserProgramWeekId, DayNumber) for the week popup.
    /// </summary>
    public class ShouldUpdateViewMesage : MvxMessage
    {
        public ShouldUpdateViewMesage(object sender, ProgramListVideoModel videoToAdd)
            : base(sender)
        {
            VideoToAdd = videoToAdd;
        }

        public ShouldUpdateViewMesage(object sender, UserProgramVideos workoutToAdd)
            : base(sender)
        {
            WorkoutToAdd = workoutToAdd;
        }

        public ProgramListVideoModel VideoToAdd { get; set; }

        public UserProgramVideos WorkoutToAdd { get; set; }
    }
}
