using System.Collections.ObjectModel;

namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/messages/getmessages: the user's inbox, newest first.</summary>
    public class MessagesModel
    {
        public ObservableCollection<MessageModel> AllMessages { get; set; } = new ObservableCollection<MessageModel>();
    }
}
