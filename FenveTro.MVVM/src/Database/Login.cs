/*
 * Holds the signed-in user as one SQLite row: authentication state and key, identity and profile,
 * role and signup flags, body and heart-rate settings, and program progress. sqlite-net names each
 * column after its property, so renaming a property leaves earlier stored values in a column the
 * class no longer reads.
 */
using System;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>Stored copy of SecurityContext for the signed-in user; AuthCookie holds the cookie as JSON.</summary>
    public class Login : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string AuthCookie { get; set; }
        public string AuthenticationType { get; set; }
        public bool IsAuhenticated { get; set; }
        public bool IsLockedOut { get; set; }
        public bool IsExternal { get; set; }
        public string ApiKey { get; set; }

        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Nickname { get; set; }
        public string OrganizationName { get; set; }
        /// <summary>
        /// Stored as a blob column; null when no picture is kept.
        /// </summary>
        public byte[] ProfilePicture { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime LastLoggedIn { get; set; }
        public DateTime? LastPasswordChanged { get; set; }

        public string UserRoleType { get; set; }
        public bool IsSignupCompleted { get; set; }
        public bool ShouldCompleteProfile { get; set; }
        public bool ShouldPurchaseSubscription { get; set; }
        public bool HasSystemMailRestriction { get; set; }

        /// <summary>
        /// The nullable fields down to TargetHRZoneUB store NULL for a value not given, where a
        /// plain int or double would read as 0.
        /// </summary>
        public int? Age { get; set; }
        public int? Gender { get; set; }
        public double? CurrentWeight { get; set; }
        public double? StartingWeight { get; set; }
        public bool IsMeasurementMetric { get; set; }
        public bool LowBandwidthMobile { get; set; }
        public bool HasHRM { get; set; }
        public bool PairedHRM { get; set; }
        public int? TargetHRZoneLB { get; set; }
        public int? TargetHRZoneUB { get; set; }

        public int ProgramId { get; set; }
        public bool IsProgramFinished { get; set; }
    }
}
