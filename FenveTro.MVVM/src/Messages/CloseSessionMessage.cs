using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class CloseSessionMessage : MvxMessage
    {
        /// <summary>
        /// The int id is stored in UserRoleType (see SessionCloseIds.cs); without one it is
        /// UserRoleType.Viewer, which closes the session screens.
        /// </summary>
        public CloseSessionMessage(object sender, int id = Messages.UserRoleType.Viewer)
          : base(sender)
        {
			this.UserRoleType = id;
        }
		
		public int UserRoleType { get; set; }
    }
}
