using System.Linq;
using System.Text.RegularExpressions;

namespace FenveTro.MVVM.Helpers
{
    /// <summary>Checks of what the user types, with the service's rules.</summary>
    public static class ValidationHelper
    {
        public static bool IsValidEmailAddress(string email)
        {
            return Regex.IsMatch(email?.Trim() ?? string.Empty, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>Null when the password is strong enough, else the message to show.</summary>
        public static string CheckPasswordStrength(string password)
        {
            if (password == null || password.Length < 8)
                return "The password must have at least 8 characters.";
            if (!password.Any(char.IsLetter) || !password.Any(char.IsDigit))
                return "The password must contain a letter and a digit.";
            return null;
        }

        /// <summary>1 to 50 characters: letters, digits, spaces and - ' . , &amp; ! ( ), not only spaces.</summary>
        public static bool IsValidCustomWorkoutName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name, @"^[\p{L}\p{N} \-'.,&!()]{1,50}$");
        }
    }
}
