// Stand-in for Mono.Android's Android.Util (IAttributeSet, DisplayMetrics, Log, TypedValue, ComplexUnitType, Trace).
using Android.Runtime;

namespace Android.Util
{
    /// <summary>The attributes of a layout element.</summary>
    public interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeValue(string ns, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public int DensityDpi { get; set; }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }
    }

    /// <summary>The device log: written to standard error.</summary>
    public static class Log
    {
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            System.Console.Error.WriteLine($"{level}/{tag}: {msg}");
            return 0;
        }
    }

    public static class TypedValue
    {
        /// <summary>Converts a value in the unit to pixels (dp and sp scale by the density).</summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Px => value,
            ComplexUnitType.Pt => value * metrics.DensityDpi / 72f,
            _ => value * metrics.Density,
        };
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
    }

    public static class Trace
    {
    }
}
