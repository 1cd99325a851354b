/*
 * Messenger message that passes one workout type id; the parameter has the same name as the
 * property, so this. is needed to assign the property.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class DeleteWorkoutTypeMessage : MvxMessage
    {
        public DeleteWorkoutTypeMessage(object sender,int WorkoutTypeId)
          : base(sender)
        {
            this.WorkoutTypeId = WorkoutTypeId;
        }

        public int WorkoutTypeId { get; set; }
    }
}
