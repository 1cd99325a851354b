using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class CloseSessionMessage : MvxMessage
    {
        /// <summary>
        /// The int id is stored in UserRoleType.
        /// </summary>
        public CloseSessionMessage(object sender, int id)
          : base(sender)
        {
			this.UserRoleType = id;
        }
		
		public int UserRoleType { get; set; }
    }
}
