/*
 * Messenger message that carries one role-type string from the sender; subscribers read it from
 * UserRoleType.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class AlertMessage : MvxMessage
    {
        public AlertMessage(object sender, string userRoleType)
          : base(sender)
        {
            UserRoleType = userRoleType;
        }

        public string UserRoleType { get; set; }
    }
}
