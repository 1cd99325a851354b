// Stand-in for Mono.Android's Android.Content.Res.Resources and Configuration: the app's resources, read at run time
// from the resource designer class (ids) and the Resources/values files in the app's output folder; the screen is a
// phone's (density 2.0, 1080x1920, normal size, portrait).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { Density = 2.0f, WidthPixels = 1080, HeightPixels = 1920, DensityDpi = 320 };

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>The string resource with this id; NotFoundException for an unknown id.</summary>
        public string GetString(int id) => AndroidDevice.ResourceValue(id, "string") ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));

        /// <summary>The string resource formatted Java-style (%s, %d, %1$s) with the arguments.</summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            int next = 0;
            return Regex.Replace(GetString(id), @"%(?:(\d+)\$)?[sdf]", m =>
                formatArgs[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++]?.ToString());
        }

        public string GetText(int id) => GetString(id);

        public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(AndroidDevice.ColorValue(id));

        public Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);

        /// <summary>The drawable a resource file makes (animation-list, shape, image, colour); NotFoundException for an unknown id.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => AndroidDevice.Drawable(id);

        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        /// <summary>The id of a named resource of the app ("name", "type", or "package:type/name") or 0.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            int slash = name.IndexOf('/');
            if (slash > 0)
            {
                defType = name.Substring(name.IndexOf(':') + 1, slash - name.IndexOf(':') - 1);
                name = name.Substring(slash + 1);
            }
            if (defPackage == "android")
                return name == "alertTitle" && defType == "id" ? Android.App.Dialog.AlertTitleId : 0;
            return defType == null ? 0 : AndroidDevice.ResourceId(name, defType);
        }

        public sealed class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal | ScreenLayout.LongNo;

        public Orientation Orientation { get; set; } = Orientation.Portrait;

        public UiMode UiMode { get; set; } = UiMode.TypeNormal;
    }

    [Flags]
    public enum ScreenLayout
    {
        SizeSmall = 1,
        SizeNormal = 2,
        SizeLarge = 3,
        SizeXlarge = 4,
        SizeMask = 15,
        LongNo = 16,
        Small = SizeSmall,
        Normal = SizeNormal,
        Large = SizeLarge,
        Xlarge = SizeXlarge,
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 1,
        TypeTelevision = 4,
        TypeMask = 15,
    }

    /// <summary>The app's assets (fonts); no asset is read here.</summary>
    public sealed class AssetManager : Java.Lang.Object
    {
    }

    public class ColorStateList : Java.Lang.Object
    {
        public int DefaultColor { get; private set; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList { DefaultColor = color.ToArgb() };
    }
}
