using Com.Amazon.Device.Iap;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android
{
    /// <summary>
    /// Listens to the Amazon store for the sign-up and subscription screens; the store answers through the view model
    /// given. Registered only by SetupIAPOnCreate, which nothing calls.
    /// </summary>
    public class AmazonPurchasingService : Java.Lang.Object, IPurchasingListener
    {
        private readonly BaseViewModel viewModel;

        public AmazonPurchasingService(BaseViewModel viewModel)
        {
            this.viewModel = viewModel;
        }
    }
}
