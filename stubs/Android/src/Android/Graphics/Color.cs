// Stand-in for Mono.Android's Android.Graphics.Color: an ARGB colour value.
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b) : this(255, r, g, b)
        {
        }

        public Color(int a, int r, int g, int b)
        {
            argb = (a << 24) | ((r & 255) << 16) | ((g & 255) << 8) | (b & 255);
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(-1);

        public static Color Transparent => new Color(0);

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        public static Color DarkRed => new Color(unchecked((int)0xFF8B0000));

        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        /// <summary>Parses #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            // Colour names such as "red" reach uint.Parse and throw FormatException, where
            // Android's ParseColor accepts them.
            var hex = colorString.TrimStart('#');
            uint value = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color(unchecked((int)(hex.Length == 6 ? 0xFF000000 | value : value)));
        }

        public int ToArgb() => argb;

        public static implicit operator int(Color color) => color.argb;

        public override string ToString() => "#" + argb.ToString("X8");
    }
}
