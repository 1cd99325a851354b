// Stand-in for Mono.Android's Android.Resource: the framework's resource ids (android.R) that FenveTro.Android names.
namespace Android
{
    /// <summary>
    /// Only a few framework ids are listed here, while Mono.Android's class lists all of android.R.
    /// </summary>
    public sealed class Resource
    {
        public sealed class Color
        {
            public const int Black = 0x0106000c;
            public const int Transparent = 0x0106000d;
            public const int HoloRedDark = 0x01060016;
        }

        public sealed class Drawable
        {
            public const int IcDelete = 0x0108001c;
            public const int IcMediaPause = 0x01080023;
            public const int IcMediaPlay = 0x01080024;
        }

        public sealed class Id
        {
            public const int Content = 0x01020002;
            public const int Text1 = 0x01020014;
        }

        public sealed class Style
        {
            public const int ThemeDeviceDefaultDialogNoActionBar = 0x010301e2;
        }
    }
}
