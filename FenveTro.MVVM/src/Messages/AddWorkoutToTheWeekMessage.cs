/*
 * Messenger message that carries one UserProgramVideos workout from its sender to subscribers, who
 * read it from CurrentDayWorkout.
 */
using FenveTro.MVVM.Models.MyProgram;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class AddWorkoutToTheWeekMessage : MvxMessage
    {
        public AddWorkoutToTheWeekMessage(object sender, UserProgramVideos workout)
          : base(sender)
        {
            CurrentDayWorkout = workout;
        }

        public UserProgramVideos CurrentDayWorkout { get; set; }
    }
}
