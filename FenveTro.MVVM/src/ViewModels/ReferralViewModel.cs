using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The "how did you hear about us" question the dashboard asks until the user has answered it.
    /// The answer is kept in the Preferences row (IsReferralSelected), which logout resets.
    /// </summary>
    public class ReferralViewModel : BaseViewModel
    {
        /// <summary>
        /// The answers to choose from, or null when the question need not be asked: answered on
        /// this device, answered before (the service sends null), or the call failed (HasException).
        /// </summary>
        public async Task<List<ReferralModel>> CheckUserReferral()
        {
            HasException = false;
            if (DBService.GetItem<Preferences>()?.IsReferralSelected == true)
                return null;
            var (status, text) = await CallService(HttpMethod.Get, "api/dashboard/referrals");
            if (status != 200)
            {
                HasException = true;
                return null;
            }

            try
            {
                var referrals = JsonBaseConverter.DeserializeObject<List<ReferralModel>>(text);
                if (referrals == null)
                    MarkReferralSelected();
                return referrals;
            }
            catch (Exception ex)
            {
                HasException = true;
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return null;
            }
        }

        /// <summary>Sends the user's answer; a refused or failed call sets HasException and the question stays open.</summary>
        public async Task SendSelectedReferral(int referralId)
        {
            HasException = false;
            var (status, _) = await CallService(HttpMethod.Post, "api/dashboard/referral", new { ReferralId = referralId });
            HasException = status != 200;
            if (!HasException)
                MarkReferralSelected();
        }

        private void MarkReferralSelected()
        {
            var preferences = DBService.GetItem<Preferences>() ?? new Preferences();
            preferences.IsReferralSelected = true;
            DBService.InsertUpdateItem(preferences);
        }
    }
}
