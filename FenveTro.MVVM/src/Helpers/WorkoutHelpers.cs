using System;
using FenveTro.MVVM.Services;
using MvvmCross;
using MvvmCross.Base;

// JsonHelper is in FenveTro.MVVM, where the summary screen finds it.
namespace FenveTro.MVVM
{
    /// <summary>The registered JSON converter, for screens that keep a model in their saved state.</summary>
    public static class JsonHelper
    {
        public static IMvxJsonConverter JsonBaseConverter => Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
    }
}

namespace FenveTro.MVVM.Helpers
{
    /// <summary>Calls of the prize wheel screen.</summary>
    public static class MessageHelper
    {
        /// <summary>
        /// Claims the bonus the wheel landed on (SessionContext.PrwhBonusPts) for the user's last
        /// logged workout; blocks until the service answers. Afterwards the wheel is not offered again.
        /// </summary>
        public static void SendPrizeWheelPts()
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.PostAsync("api/workouts/claimprizewheel", null).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
            SessionContext.PrwhCanShowPopup = false;
        }
    }
}
