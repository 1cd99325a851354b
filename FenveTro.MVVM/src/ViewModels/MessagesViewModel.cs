using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The user's inbox: the list (Messages), the message shown (SelectedMessage, read once shown,
    /// a video message with its video URLs) and its deletion. Each change of the unread count is
    /// published as NewMessageCountMessage.
    /// </summary>
    public class MessagesViewModel : BaseViewModel
    {
        private MessagesModel messages;
        private MessageModel selectedMessage;
        private int count;
        private IMvxCommand selectMessageCommand;

        public MessagesModel Messages
        {
            get => messages;
            set => SetProperty(ref messages, value);
        }

        public MessageModel SelectedMessage
        {
            get => selectedMessage;
            set => SetProperty(ref selectedMessage, value);
        }

        /// <summary>The number of messages listed.</summary>
        public int Count
        {
            get => count;
            set => SetProperty(ref count, value);
        }

        /// <summary>Shows the tapped message (the list's item click).</summary>
        public IMvxCommand SelectMessageCommand => selectMessageCommand ??= new MvxCommand<MessageModel>(async m => await SelectMessage(m));

        /// <summary>Loads the inbox (api/messages/getmessages); a failure sets HasException and keeps the old list.</summary>
        public async Task GetMessages()
        {
            var (status, text) = await CallService(HttpMethod.Get, "api/messages/getmessages");
            HasException = status != 200;
            if (HasException)
                return;
            Messages = JsonBaseConverter.DeserializeObject<MessagesModel>(text);
            Count = Messages.AllMessages.Count;
            PublishUnreadCount();
        }

        /// <summary>
        /// Makes the message the one shown (ItemSelectedMessage tells the screen) and, when it was
        /// unread, marks it read on the service (api/messages/read).
        /// </summary>
        public async Task SelectMessage(MessageModel message)
        {
            SelectedMessage = message;
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ItemSelectedMessage(this, message));
            if (message == null || message.IsRead)
                return;
            var (status, _) = await CallService(HttpMethod.Post, "api/messages/read?messageId=" + message.Id);
            HasException = status != 200;
            if (HasException)
                return;
            message.IsRead = true;
            PublishUnreadCount();
        }

        /// <summary>Deletes SelectedMessage on the service (api/messages/delete) and from the list; false when none is selected or the call failed.</summary>
        public async Task<bool> DoDeleteAsync()
        {
            var message = SelectedMessage;
            if (message == null)
                return false;
            var (status, _) = await CallService(HttpMethod.Post, "api/messages/delete?messageId=" + message.Id);
            HasException = status != 200;
            if (HasException)
                return false;
            Messages?.AllMessages.Remove(message);
            Count = Messages?.AllMessages.Count ?? 0;
            SelectedMessage = null;
            PublishUnreadCount();
            return true;
        }

        private void PublishUnreadCount()
        {
            var unread = Messages?.AllMessages.Count(m => !m.IsRead) ?? 0;
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new NewMessageCountMessage(this, unread));
        }
    }
}
