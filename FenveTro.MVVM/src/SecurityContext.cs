/*
 * Holds the signed-in user's session and profile as static properties that the whole process
 * shares. Code elsewhere reads and writes them directly; nothing here loads them. Clear returns
 * every one of them to its type default: null, false, 0 or DateTime.MinValue. Logout relies on
 * that to leave nothing of the previous user behind.
 */
using System;
using System.Net;

namespace FenveTro.MVVM
{
    /// <summary>
    /// The signed-in user as the server last reported it (the userdata header), mirrored in the
    /// stored Login row. UserRoleType is one of the UserTypeResources names.
    /// </summary>
    public static class SecurityContext
    {
        /// <summary>
        /// ServiceCalls and the base view model build each ServicesClient from this cookie. When it
        /// is null, Logout skips the service call and only signs out locally.
        /// </summary>
        public static Cookie AuthCookie { get; set; }
        public static string AuthenticationType { get; set; }
        public static bool IsAuhenticated { get; set; }
        public static bool IsLockedOut { get; set; }
        public static bool IsExternal { get; set; }
        public static string ApiKey { get; set; }

        public static int UserId { get; set; }
        public static string UserName { get; set; }
        public static string Email { get; set; }
        public static string Name { get; set; }
        public static string Nickname { get; set; }
        public static string OrganizationName { get; set; }
        public static byte[] ProfilePicture { get; set; }
        public static DateTime CreatedOn { get; set; }
        public static DateTime LastLoggedIn { get; set; }
        public static DateTime? LastPasswordChanged { get; set; }

        /// <summary>
        /// RoleCanWatch matches this against the UserTypeResources names. Any other value,
        /// including null after Clear, lets the user watch nothing.
        /// </summary>
        public static string UserRoleType { get; set; }
        public static int UserRoleTypeId { get; set; }
        public static bool IsGracePeriod { get; set; }
        public static bool IsSignupCompleted { get; set; }
        public static bool ShouldCompleteProfile { get; set; }
        public static bool ShouldPurchaseSubscription { get; set; }
        public static bool HasSystemMailRestriction { get; set; }

        public static int? Age { get; set; }
        /// <summary>
        /// Holds a UserGender value: 0 is male and 1 is female; null means not known.
        /// </summary>
        public static int? Gender { get; set; }
        public static double? CurrentWeight { get; set; }
        public static double? StartingWeight { get; set; }
        public static bool IsMeasurementMetric { get; set; }
        public static bool LowBandwidthMobile { get; set; }
        public static bool HasHRM { get; set; }
        public static bool PairedHRM { get; set; }
        /// <summary>
        /// WorkoutSummaryModel.From falls back to the default zone bounds while either of these is
        /// null.
        /// </summary>
        public static int? TargetHRZoneLB { get; set; }
        public static int? TargetHRZoneUB { get; set; }

        public static int ProgramId { get; set; }
        /// <summary>
        /// ChangeProgram sets this to false once the service accepts a new program.
        /// </summary>
        public static bool IsProgramFinished { get; set; }
    

        #region Start, login and account

        /// <summary>Forgets the signed-in user: every member above goes back to its default.</summary>
        public static void Clear()
        {
            // Logout calls Clear even when the service call or the Login row deletion threw, so
            // the local sign-out always happens.
            AuthCookie = default;
            AuthenticationType = default;
            IsAuhenticated = default;
            IsLockedOut = default;
            IsExternal = default;
            ApiKey = default;
            UserId = default;
            UserName = default;
            Email = default;
            Name = default;
            Nickname = default;
            OrganizationName = default;
            ProfilePicture = default;
            CreatedOn = default;
            LastLoggedIn = default;
            LastPasswordChanged = default;
            UserRoleType = default;
            UserRoleTypeId = default;
            IsGracePeriod = default;
            IsSignupCompleted = default;
            ShouldCompleteProfile = default;
            ShouldPurchaseSubscription = default;
            HasSystemMailRestriction = default;
            Age = default;
            Gender = default;
            CurrentWeight = default;
            StartingWeight = default;
            IsMeasurementMetric = default;
            LowBandwidthMobile = default;
            HasHRM = default;
            PairedHRM = default;
            TargetHRZoneLB = default;
            TargetHRZoneUB = default;
            ProgramId = default;
            IsProgramFinished = default;
        }

        #endregion

        #region Sign-up and subscriptions

        #endregion

        #region Dashboard

        #endregion

        #region Workouts

        #endregion

        #region Program, calendar and preferences

        #endregion

        #region Tracker

        #endregion

        #region Nutrition

        #endregion

        #region TV, guide, messages, settings and background jobs

        #endregion
    }
}
