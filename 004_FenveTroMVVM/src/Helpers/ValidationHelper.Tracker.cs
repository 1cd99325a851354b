using System.Text.RegularExpressions;

namespace FenveTro.MVVM.Helpers
{
    /// <summary>Checks of what the user types.</summary>
    public static partial class ValidationHelper
    {
        /// <summary>1 to 50 characters: letters, digits, spaces and - ' . , &amp; ! ( ), not only spaces.</summary>
        public static bool IsValidCustomWorkoutName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name, @"^[\p{L}\p{N} \-'.,&!()]{1,50}$");
        }
    }
}
