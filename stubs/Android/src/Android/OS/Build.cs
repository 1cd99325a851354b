// Stand-in for Android.OS.Build, Build.VERSION and BuildVersionCodes (Mono.Android): the device's make and Android
// version (a phone on Android 14).
namespace Android.OS
{
    public static class Build
    {
        public static string Manufacturer => "Generic";

        public static string Model => "Phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;

            public static string Release => "14";
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
        UpsideDownCake = 34,
    }
}
