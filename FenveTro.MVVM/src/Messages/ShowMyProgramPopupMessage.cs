using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>Asks the workouts list to open the my-program popup for adding the workout to a week.</summary>
    public class ShowMyProgramPopupMessage : MvxMessage
    {
        public ShowMyProgramPopupMessage(object sender, VideoResult selectedWorkout)
          : base(sender)
        {
            SelectedWorkout = selectedWorkout;
        }

        public VideoResult SelectedWorkout { get; set; }
    }
}
