/*
 * Messenger message that carries one integer: the user program video id argument is stored in
 * ParameterType.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class OpenMyProgramMessage : MvxMessage
    {

        public OpenMyProgramMessage(object sender, int userProgVideoId)
          : base(sender)
        {
            ParameterType = userProgVideoId;
        }
        public int ParameterType { get; set; }

    }
}
