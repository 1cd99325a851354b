using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    /// <summary>What sign-up shows before the account exists: the referral sources and the legal texts.</summary>
    public class RegisterBasicInfoModel
    {
        public List<ReferralModel> ReferralList { get; set; }
        public string PrivacyPolicy { get; set; }
        public string TermsConditions { get; set; }
    }
}
