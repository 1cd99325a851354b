/*
 * Messenger message that carries one integer, the page tab number, which the constructor stores in
 * PageTabNumber.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NavToNutritionRecipesMessage : MvxMessage
    {
        public int PageTabNumber { get; set; }
        public NavToNutritionRecipesMessage(object sender, int pageTab)
          : base(sender)
        {
            this.PageTabNumber = pageTab;
        }
    }
}
