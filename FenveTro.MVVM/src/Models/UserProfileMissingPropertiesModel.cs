using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// The profile properties sign-up asks for after the account exists. Units as in RegisterModel
    /// (metric when IsMeasurementMetric); Gender -1 and ReferralId 0 mean not given.
    /// </summary>
    public class UserProfileMissingPropertiesModel
    {
        public int UserId { get; set; }
        public DateTime BirthDate { get; set; }
        public double Weight { get; set; }
        public int Height { get; set; }
        public int Gender { get; set; } = -1;
        public int ReferralId { get; set; }
        public string Phone { get; set; }
        public bool IsMeasurementMetric { get; set; }
    }
}
