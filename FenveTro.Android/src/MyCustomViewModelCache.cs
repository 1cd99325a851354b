using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace FenveTro.Android
{
    /// <summary>
    /// Keeps the one view model of an activity being saved; the bundle carries its key, so only that activity gets it
    /// back.
    /// </summary>
    public class MyCustomViewModelCache : IMvxSingleViewModelCache
    {
        private const string BundleCacheKey = "__mvxVMCacheKey";

        private IMvxViewModel currentViewModel;
        private int counter;

        public void Cache(IMvxViewModel viewModelToCache, Bundle bundle)
        {
            currentViewModel = viewModelToCache;
            bundle.PutInt(BundleCacheKey, ++counter);
        }

        public IMvxViewModel GetAndClear(Bundle bundle)
        {
            var viewModel = currentViewModel;
            currentViewModel = null;
            return bundle != null && bundle.GetInt(BundleCacheKey, 0) == counter ? viewModel : null;
        }
    }
}
