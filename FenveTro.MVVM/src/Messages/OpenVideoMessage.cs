/*
 * Messenger message that carries the selected DefaultWorkoutProgramModel from the sender to
 * subscribers through SelectedProgram.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class OpenVideoMessage : MvxMessage
    {
        public OpenVideoMessage(object sender, DefaultWorkoutProgramModel selectedProgram)
          : base(sender)
        {
            SelectedProgram = selectedProgram;
        }

        public DefaultWorkoutProgramModel SelectedProgram { get; set; }
    }
}
