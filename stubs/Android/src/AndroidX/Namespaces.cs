// Stand-in for the AndroidX.Lifecycle, AndroidX.Work, AndroidX.Core.Graphics and AndroidX.Core.Util namespaces: FenveTro.Android
// names them in usings only, so each gets one type of the namespace.
namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
    }
}

namespace AndroidX.Work
{
    public abstract class Worker : Java.Lang.Object
    {
    }
}

namespace AndroidX.Core.Graphics
{
    public static class ColorUtils
    {
    }
}

namespace AndroidX.Core.Util
{
    public static class ObjectsCompat
    {
    }
}
