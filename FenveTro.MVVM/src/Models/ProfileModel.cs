/*
 * Holds a user's profile fields for binding, with the profile picture as raw bytes and the
 * FitnessLevels list from which FitnessLevelId is chosen.
 */
using FenveTro.MVVM.Enums;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    public class ProfileModel : MvxViewModel
    {
        string birthdateStr;
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Nickname { get; set; }
        public DateTime Birthdate { get; set; }
        public GenderType Gender { get; set; }
        public int Height { get; set; }
        public double Weight { get; set; }
        public int FitnessLevelId { get; set; }
        public byte[] ProfilePic { get; set; }
        public bool IsMeasurementMetric { get; set; }
        public List<FitnessLevel> FitnessLevels { get; set; }
        /// <summary>
        /// Only this property raises PropertyChanged when set, so a bound view refreshes only for
        /// it. Its text is stored apart from Birthdate, and nothing in this class converts one into
        /// the other.
        /// </summary>
        public string BirthDateStr
        {
            get => this.birthdateStr;
            set
            {
                this.birthdateStr = value;
                this.RaisePropertyChanged(() => BirthDateStr);
            }
        }
    }
}
