// Stand-in for Mono.Android's Android.App.Backup, Android.Annotation, Android.Preferences and
// Android.Views.TextClassifiers namespaces, and Android.Runtime.PreserveAttribute: FenveTro.Android names the namespaces in usings
// only, so each gets one type of the namespace.
namespace Android.App.Backup
{
    public class BackupManager : Java.Lang.Object
    {
    }
}

namespace Android.Annotation
{
    public sealed class TargetApiAttribute : System.Attribute
    {
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
    }
}

namespace Android.Views.TextClassifiers
{
    public class TextClassifier : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    /// <summary>Keeps a member from the linker; no linker runs here.</summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class PreserveAttribute : System.Attribute
    {
    }
}
