using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// The signed-in user as the service sends it in the userdata response header and the login
    /// answer. The login answer (and the version check) also carry the version fields, and a
    /// refused login the Reason to show.
    /// </summary>
    public class LoginResult
    {
        public bool IsLoggedIn { get; set; }
        public string AuthenticationType { get; set; }
        public bool IsAuhenticated { get; set; }
        public bool IsLockedOut { get; set; }
        public string ApiKey { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Nickname { get; set; }
        public string OrganizationName { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime? LastPasswordChanged { get; set; }
        public string UserRoleType { get; set; }
        public int UserRoleTypeId { get; set; }
        public bool IsSignupCompleted { get; set; }
        public bool ShouldCompleteProfile { get; set; }
        public bool ShouldPurchaseSubscription { get; set; }
        public bool IsMeasurementMetric { get; set; }
        public bool LowBandwithMobile { get; set; }
        public bool PairedHRM { get; set; }
        public int? TargetHRZoneLB { get; set; }
        public int? TargetHRZoneUB { get; set; }
        public int ProgramId { get; set; }
        public bool IsProgramFinished { get; set; }

        /// <summary>False when the app's version is below the minimum the service accepts.</summary>
        public bool PassedVersionControl { get; set; }
        public bool IsMostRecentVer { get; set; }
        public string Reason { get; set; }
    }
}
