/*
 * Messenger message that carries a single open or closed flag from the sender in IsOpen.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{

    public class DetailOpenedMessage : MvxMessage
    {
        public DetailOpenedMessage(object sender, bool isOpen)
          : base(sender)
        {
			this.IsOpen = isOpen;
		}
		
		public bool IsOpen { get; set; }
    }
}
