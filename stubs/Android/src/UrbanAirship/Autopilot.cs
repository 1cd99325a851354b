// Stand-in for the Airship SDK's Autopilot (UrbanAirship): takeoff only records that it ran.
namespace UrbanAirship
{
    public static class Autopilot
    {
        /// <summary>Whether AutomaticTakeOff has run.</summary>
        public static bool TookOff { get; private set; }

        public static void AutomaticTakeOff(global::Android.Content.Context context) => TookOff = true;
    }
}
