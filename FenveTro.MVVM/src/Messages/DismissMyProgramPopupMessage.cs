/*
 * Messenger message with no payload; subscribers act on its type and sender alone.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class DismissMyProgramPopupMessage : MvxMessage
    {
        public DismissMyProgramPopupMessage(object sender) : base(sender)
        {
        }
    }
}
