using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>A week was saved after a workout was dragged to another day; Result is the saved week (null when saving failed).</summary>
    public class ProcessCalendarDragDropMessage : MvxMessage
    {
        public ProcessCalendarDragDropMessage(object sender, ProgramWeekEditModel result)
            : base(sender)
        {
            Result = result;
        }

        public ProgramWeekEditModel Result { get; set; }
    }
}
