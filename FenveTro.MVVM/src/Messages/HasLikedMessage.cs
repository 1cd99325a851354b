/*
 * Messenger message with three optional flags: finished, exception and liked. Any flag left out
 * defaults to false, so only the sender is required.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
	public class HasLikedMessage : MvxMessage
	{
		public HasLikedMessage(object sender, bool isFinished = false, bool HasException = false, bool HasLiked = false)
		  : base(sender)
		{
			this.HasException = HasException;
			this.isFinished = isFinished;
			this.HasLiked = HasLiked;
		}

		public bool isFinished { get; set; }
		public bool HasException { get; set; }
		public bool HasLiked { get; set; }
	}
}
