/*
 * Messenger message with one boolean, IsOpen, set by the constructor; it carries no error details.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class ErrorOccuredMessage : MvxMessage
    {
        public ErrorOccuredMessage(object sender, bool isOpen)
          : base(sender)
        {
			this.IsOpen = isOpen;
		}
		
		public bool IsOpen { get; set; }
    }
}
