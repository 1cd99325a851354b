/*
 * Messenger message with one show or hide flag; CustomHttpClientHandler publishes it when the
 * user's role type changes.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class ToggleExpiredUserTextMessage : MvxMessage
    {
        public ToggleExpiredUserTextMessage(object sender, bool toggleShow)
          : base(sender)
        {
            ToggleShow = toggleShow;
		}

        public bool ToggleShow { get; set; }

    }
}
