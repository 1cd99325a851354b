using System.Collections.Generic;
using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>Editing a week was cancelled: the week goes back to the given workouts.</summary>
    public class ShouldCancelViewMesage : MvxMessage
    {
        public ShouldCancelViewMesage(object sender, int weekId, List<ProgramListVideoModel> videoToAdd)
            : base(sender)
        {
            WeekId = weekId;
            VideoToAdd = videoToAdd;
        }

        public int WeekId { get; set; }
        public List<ProgramListVideoModel> VideoToAdd { get; set; }
    }
}
