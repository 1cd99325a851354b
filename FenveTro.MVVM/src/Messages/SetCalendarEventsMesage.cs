/*
 * Messenger message with no payload beyond its sender, so publishing it is the whole signal.
 */
using MvvmCross.Plugin.Messenger;
namespace FenveTro.MVVM.Messages
{
    public class SetCalendarEventsMesage : MvxMessage
    {
        public SetCalendarEventsMesage(object sender) : base(sender)
        {

        }
    }
}
