// Stand-in for Microsoft.Maui Essentials' application information (Microsoft.Maui.ApplicationModel): the
// installed app's version and package name (the manifest's package).
namespace Microsoft.Maui.ApplicationModel
{
    public static class AppInfo
    {
        public static string VersionString => "1.0.0";

        public static string PackageName => "com.fenvetro.android";
    }
}
