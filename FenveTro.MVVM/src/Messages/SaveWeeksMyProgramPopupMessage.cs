using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>The my-program popup added the chosen workout to a week: the weeks are to be saved.</summary>
    public class SaveWeeksMyProgramPopupMessage : MvxMessage
    {
        public SaveWeeksMyProgramPopupMessage(object sender)
            : base(sender)
        {
        }
    }
}
