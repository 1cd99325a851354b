using System;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The profile being edited and the birth date DatePickerFragment picks for it.</summary>
    public class ProfileViewModel : BaseViewModel
    {
        public ProfileModel UserProfile { get; set; }

        public DateTime Birthdate { get; set; }
    }
}
