/*
 * Tile title strings that share member names with TileNumbers' first seven members, though the
 * values differ, e.g. Priveren is "DORVEFEN TV".
 */
namespace FenveTro.MVVM.Constants
{
    public static class TileType
    {
        public const string GetStarted = "Get Started";
        public const string NextWorkout = "Start Next Workout";
        /// <summary>
        /// This value ends in a space that exact matches must include.
        /// </summary>
        public const string LiveWorkout = "Next Live Workout Scheduled ";
        public const string Priveren = "DORVEFEN TV";
        public const string DorvefenNews = "DORVEFEN News";
        public const string Nutrition = "Nutrition";
        public const string DorvefenAlarm = "DORVEFEN Alarm";
    }
}
