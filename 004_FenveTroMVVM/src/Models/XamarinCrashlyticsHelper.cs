using FenveTro.MVVM.Services;
using MvvmCross;

namespace FenveTro.MVVM.Models
{
    /// <summary>Static access to the registered IAnalyticsService (nothing is logged while none is registered).</summary>
    public static class XamarinCrashlyticsHelper
    {
        public static void LogScreen(string screenName)
        {
            if (Mvx.IoCProvider.TryResolve(out IAnalyticsService analytics))
                analytics.LogScreen(screenName);
        }

        public static void LogClick(string itemName, string itemValue = null)
        {
            if (Mvx.IoCProvider.TryResolve(out IAnalyticsService analytics))
                analytics.LogClick(itemName, itemValue);
        }
    }
}
