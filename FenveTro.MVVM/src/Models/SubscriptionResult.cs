using System;
using System.Globalization;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// Response of api/usermanagement/GetUserSubscriptionInfo. IsMobSubActive is a store (mobile)
    /// subscription, MobileType its GooglePlanType; IsSubActive one sold outside the stores. The
    /// Formatted members show the dates as MM/dd/yyyy.
    /// </summary>
    public class SubscriptionResult
    {
        public DateTime MemberSince { get; set; }
        public bool IsMobSubActive { get; set; }
        public int MobileType { get; set; }
        public string MobTerm { get; set; }
        public string MobOrderSource { get; set; }
        public string MobRenewalText { get; set; }
        public bool IsSubActive { get; set; }
        public bool IsGiftTier { get; set; }
        public bool IsVIP { get; set; }
        public string SubTerm { get; set; }
        public string SubOrderSource { get; set; }
        public string SubRenewalText { get; set; }
        public DateTime? SubscriptionExpiresDate { get; set; }
        public DateTime? TrialExpiresOn { get; set; }
        public DateTime? MembershipExpiredOn { get; set; }

        public string FormattedMemberSince => Format(MemberSince);
        public string FormattedSubscriptionExpiresDate => Format(SubscriptionExpiresDate);
        public string FormattedTrialExpiresOn => Format(TrialExpiresOn);
        public string FormattedMembershipExpiredOn => Format(MembershipExpiredOn);
        /// <summary>The store subscription's end and where it was bought, e.g. "05/01/2027 (Google Play)".</summary>
        public string FormattedMobOrderSource => $"{FormattedSubscriptionExpiresDate} ({MobOrderSource})";

        private static string Format(DateTime? date)
        {
            return date?.ToLocalTime().ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
}
