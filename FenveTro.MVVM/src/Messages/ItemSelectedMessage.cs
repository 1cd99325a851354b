/*
 * Messenger message that carries one MessageModel from the sender, which subscribers read as
 * VideoToAdd.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class ItemSelectedMessage : MvxMessage
    {

    
        public ItemSelectedMessage(object sender, MessageModel pm)
          : base(sender)
        { 
            VideoToAdd = pm;
        }

        public MessageModel VideoToAdd { get; set; }

    }
}
