/*
 * Messenger message built one of two ways: with a DefaultWorkoutProgramModel, which leaves Id at
 * 0, or with an integer id, which leaves SelectedProgram null. Subscribers must check which of the
 * two was set.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class OpenDialogMessage : MvxMessage
    {
        public OpenDialogMessage(object sender, DefaultWorkoutProgramModel selectedProgram)
          : base(sender)
        {
            SelectedProgram = selectedProgram;
        }

        public OpenDialogMessage(object sender, int id)
          : base(sender)
        {
            Id = id;
        }

        public int Id { get; set; }

        public DefaultWorkoutProgramModel SelectedProgram { get; set; }
    }
}
