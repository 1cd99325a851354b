/*
 * Messenger message that publishes one integer count, stored in MessageCount, for subscribers to
 * read.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NewMessageCountMessage : MvxMessage
    {
        public NewMessageCountMessage(object sender, int messageCount)
          : base(sender)
        {
            MessageCount = messageCount;
        }

        public int MessageCount { get; set; }
    }
}
