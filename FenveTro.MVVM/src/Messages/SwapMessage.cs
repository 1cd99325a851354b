using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class SwapMessage : MvxMessage
    {
        /// <summary>
        /// Has no payload; it tells that a recipe of the plan was swapped.
        /// </summary>
        public SwapMessage(object sender)
          : base(sender)
        {
        }
    }
}
