using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// What the sign-up steps collect, kept in SessionContext.RegisterModel while sign-up runs.
    /// Gender -1, Birthdate DateTime.MinValue and ReferralId 0 stand for values not chosen yet.
    /// </summary>
    public class RegisterModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public DateTime Birthdate { get; set; }
        /// <summary>0 male, 1 female.</summary>
        public int Gender { get; set; }
        /// <summary>Whole inches, or centimetres when IsHeightMetric.</summary>
        public int Height { get; set; }
        public string HeightMeterFeetPart { get; set; }
        public string HeightCmInchPart { get; set; }
        public bool IsHeightMetric { get; set; }
        /// <summary>Pounds, or kilograms when IsWeightMetric.</summary>
        public double Weight { get; set; }
        public bool IsWeightMetric { get; set; }
        public int ReferralId { get; set; }
        /// <summary>Today's weekday (Sunday 0) when the account was created; the program starts on it.</summary>
        public int ProgramStartDayOffset { get; set; }

        public void SetGender(int gender)
        {
            Gender = gender;
        }
    }
}
