/*
 * Messenger message with no payload; subscribers respond only to its type.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NavToNutritionDashboardMessage : MvxMessage
    {
        public NavToNutritionDashboardMessage(object sender)
          : base(sender)
        {
        }
    }
}
