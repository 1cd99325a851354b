using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>A workout was picked to be added to its day (VideoToAdd.WeekId, Day and Ordinal).</summary>
    public class ShouldUpdateViewMesage : MvxMessage
    {
        public ShouldUpdateViewMesage(object sender, ProgramListVideoModel videoToAdd)
            : base(sender)
        {
            VideoToAdd = videoToAdd;
        }

        public ProgramListVideoModel VideoToAdd { get; set; }
    }
}
