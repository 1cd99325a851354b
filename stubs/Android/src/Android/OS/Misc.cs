// Stand-in for Android.OS.IBinder and StrictMode (Mono.Android): service binding and the VM policy; neither does
// anything here.
namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public static class StrictMode
    {
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}
