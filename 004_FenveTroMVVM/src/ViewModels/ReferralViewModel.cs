using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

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
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var message = await client.Client.GetAsync("api/dashboard/referrals");
                    SessionContext.StatusCode = (int)message.StatusCode;
                    if (message.StatusCode != HttpStatusCode.OK)
                    {
                        HasException = true;
                        return null;
                    }

                    var referrals = JsonBaseConverter.DeserializeObject<List<ReferralModel>>(await message.Content.ReadAsStringAsync());
                    if (referrals == null)
                        MarkReferralSelected();
                    return referrals;
                }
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
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var json = JsonBaseConverter.SerializeObject(new { ReferralId = referralId });
                    var message = await client.Client.PostAsync("api/dashboard/referral", new StringContent(json, Encoding.UTF8, "application/json"));
                    SessionContext.StatusCode = (int)message.StatusCode;
                    if (message.StatusCode == HttpStatusCode.OK)
                        MarkReferralSelected();
                    else
                        HasException = true;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        private void MarkReferralSelected()
        {
            var preferences = DBService.GetItem<Preferences>() ?? new Preferences();
            preferences.IsReferralSelected = true;
            DBService.InsertUpdateItem(preferences);
        }
    }
}
