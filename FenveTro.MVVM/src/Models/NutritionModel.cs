using FenveTro.MVVM.Messages;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Models
{
    /// <summary>A nutrition item (recipe, video or PDF); NutritionType holds a NutritionModelType value.</summary>
    public class NutritionModel : IViewPermissions
    {
        readonly MvxSubscriptionToken detailToken;

        public NutritionModel()
        {
            // A detail screen that closes (DetailOpenedMessage false) lets the next item open.
            detailToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().SubscribeOnMainThread<DetailOpenedMessage>(message => DetailOpen = message.IsOpen);
        }

        /// <summary>Set while a nutrition detail screen is open, so a second tap opens no other.</summary>
        public static bool DetailOpen { get; set; }

        public int Id { get; set; }
        public int NutritionType { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public bool IsFavorite { get; set; }

        public bool ExpCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
        public bool TrialCanSee { get; set; }
        public bool TrialCanWatch { get; set; }
    }
}
