// Stand-in for the Android device and system the app runs on (no Android type: the state that Mono.Android's
// classes share here). It holds the app's resources (read from its resource designer class and Resources/ folder),
// files in the device folder, preferences, permissions, system services, and what is shown: the activity stack
// (AndroidDevice.Activities.cs), dialogs, popup menus, toasts and opened URLs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;

namespace Android.Runtime
{
    public static partial class AndroidDevice
    {
        /// <summary>The android: XML namespace of manifests, layouts and menus.</summary>
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static readonly ConcurrentDictionary<string, MemoryPreferences> preferences = new();
        static Assembly appAssembly;
        static Dictionary<string, Dictionary<string, int>> ids;
        static Dictionary<string, string> strings, colors;
        static XElement manifest;

        /// <summary>The folder of the device's storage (files, cache, external storage, media).</summary>
        public static string DeviceFolder { get; set; } = Path.Combine(Path.GetTempPath(), "android-device");

        /// <summary>The app: the assembly holding the resource designer class (found in the loaded assemblies).</summary>
        public static Assembly AppAssembly
        {
            get => appAssembly ??= AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetType(DesignerClass) != null)
                ?? throw new InvalidOperationException("No app assembly with " + DesignerClass + " is loaded.");
            set
            {
                appAssembly = value;
                ids = null;
                strings = colors = null;
                manifest = null;
            }
        }

        const string DesignerClass = "_Microsoft.Android.Resource.Designer.ResourceConstant";

        /// <summary>The app's output folder, which holds Resources/ and Properties/AndroidManifest.xml.</summary>
        public static string AppFolder => Path.GetDirectoryName(AppAssembly.Location);

        public static Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        public static Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        public static Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();

        static XElement Manifest => manifest ??= XDocument.Load(Path.Combine(AppFolder, "Properties", "AndroidManifest.xml")).Root;

        public static string PackageName => (string)Manifest.Attribute("package");

        public static IEnumerable<string> ManifestPermissions => Manifest.Elements("uses-permission").Select(e => (string)e.Attribute(AndroidNs + "name"));

        /// <summary>A folder of the device folder (created on demand).</summary>
        public static Java.IO.File Folder(string name)
        {
            var path = Path.Combine(DeviceFolder, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>The named preferences of the app installed in DeviceFolder (a new install starts without any).</summary>
        public static ISharedPreferences Preferences(string name) => preferences.GetOrAdd(DeviceFolder + "|" + name, _ => new MemoryPreferences());

        /// <summary>The device grants what the manifest asks for.</summary>
        public static Android.Content.PM.Permission CheckPermission(string permission) =>
            ManifestPermissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;

        internal static Java.Lang.Object SystemService(Context context, string name) => name switch
        {
            Context.LayoutInflaterService => Android.Views.LayoutInflater.From(context),
            Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
            Context.ConnectivityService => new Android.Net.ConnectivityManager(),
            Context.NotificationService => new Android.App.NotificationManager(),
            Context.AudioService => new Android.Media.AudioManager(),
            Context.DownloadService => new Android.App.DownloadManager(),
            Context.UiModeService => new Android.App.UiModeManager(),
            Context.CompanionDeviceService => new Android.Companion.CompanionDeviceManager(),
            _ => null,
        };

        #region Resources

        /// <summary>Resource ids by kind (layout, id, string, ...; lower case) and name, from the designer class.</summary>
        static Dictionary<string, Dictionary<string, int>> Ids => ids ??= AppAssembly.GetType(DesignerClass).GetNestedTypes()
            .GroupBy(t => t.Name == "Animation" ? "anim" : t.Name.ToLowerInvariant())
            .ToDictionary(g => g.Key, g => g.First().GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int))
                .ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue()));

        /// <summary>The id of a named resource of a kind ("layout", "id", "string", ...), or 0.</summary>
        public static int ResourceId(string name, string kind) =>
            Ids.TryGetValue(kind, out var names) && names.TryGetValue(name.Replace('.', '_'), out var id) ? id : 0;

        /// <summary>The id an "@+id/name" or "@id/name" attribute names.</summary>
        internal static int ReferenceId(string reference) => ResourceId(reference.Substring(reference.IndexOf('/') + 1), "id");

        /// <summary>The text of an attribute: the string resource of "@string/name", else the literal.</summary>
        internal static string ReferenceText(string value) =>
            value.StartsWith("@string/") ? Resources.GetString(ResourceId(value.Substring(8), "string")) : value;

        /// <summary>The name of a resource id of a kind, or null.</summary>
        public static string ResourceName(int id, string kind) =>
            Ids.TryGetValue(kind, out var names) ? names.FirstOrDefault(p => p.Value == id).Key : null;

        public static string ResourceFile(string folder, string name) => Path.Combine(AppFolder, "Resources", folder, name + ".xml");

        public static string LayoutFile(string name) => ResourceFile("layout", name);

        static Dictionary<string, string> Values(string element) =>
            Directory.GetFiles(Path.Combine(AppFolder, "Resources", "values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements(element))
                .GroupBy(e => (string)e.Attribute("name")).ToDictionary(g => g.Key, g => g.Last().Value);

        /// <summary>The value of a string resource (unquoted and unescaped as aapt does), or null.</summary>
        internal static string ResourceValue(int id, string kind)
        {
            strings ??= Values("string").ToDictionary(p => p.Key, p => System.Text.RegularExpressions.Regex.Replace(p.Value, "(?<!\\\\)\"", "")
                .Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n"));
            var name = ResourceName(id, kind);
            return name != null && strings.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>The ARGB value of a colour resource (the app's values or the framework's black, transparent, red).</summary>
        internal static int ColorValue(int id)
        {
            switch (id)
            {
                case Android.Resource.Color.Black:
                    return unchecked((int)0xFF000000);
                case Android.Resource.Color.Transparent:
                    return 0;
                case Android.Resource.Color.HoloRedDark:
                    return unchecked((int)0xFFCC0000);
            }
            colors ??= Values("color");
            var name = ResourceName(id, "color") ?? throw new Android.Content.Res.Resources.NotFoundException("Color resource ID #0x" + id.ToString("x"));
            var value = colors[name];
            while (value.StartsWith("@color/"))
                value = colors[value.Substring(7)];
            return Android.Graphics.Color.ParseColor(value).ToArgb();
        }

        /// <summary>A drawable of the kind its resource makes: an XML file's root (animation-list, shape), an image, a colour.</summary>
        internal static Android.Graphics.Drawables.Drawable Drawable(int id)
        {
            if (id >> 16 == 0x0106 || ResourceName(id, "color") != null)
                return new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(ColorValue(id))) { ResourceId = id };
            if (id >> 24 == 1)
                return new Android.Graphics.Drawables.Drawable { ResourceId = id };
            foreach (var kind in new[] { "drawable", "mipmap", "anim" })
            {
                var name = ResourceName(id, kind);
                var file = name == null ? null : Directory.GetFiles(Path.Combine(AppFolder, "Resources", kind), name + ".*").FirstOrDefault();
                if (file == null)
                    continue;
                Android.Graphics.Drawables.Drawable drawable = !file.EndsWith(".xml")
                    ? new Android.Graphics.Drawables.BitmapDrawable(Resources, Image(File.ReadAllBytes(file)))
                    : XDocument.Load(file).Root.Name.LocalName switch
                    {
                        "animation-list" => new Android.Graphics.Drawables.AnimationDrawable(),
                        "shape" => new Android.Graphics.Drawables.GradientDrawable(),
                        _ => new Android.Graphics.Drawables.Drawable(),
                    };
                drawable.ResourceId = id;
                return drawable;
            }
            throw new Android.Content.Res.Resources.NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
        }

        static Android.Graphics.Bitmap Image(byte[] bytes) => Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);

        #endregion
    }
}
