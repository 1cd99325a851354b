/*
 * Messenger message that carries an editing flag and a week id; both are required constructor
 * arguments and can still be set afterwards.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class InvalidateProgramMessage : MvxMessage
    {
        public InvalidateProgramMessage(object sender, bool isEditing, int weekId)
          : base(sender)
        {
            IsEditing = isEditing;
            WeekId = weekId;
        }

        public bool IsEditing { get; set; }
        public int WeekId { get; set; }
    }
}
