// Stand-in for Mono.Android's Android.OS.Parcel and ParcelableWriteFlags: android.os.Parcel, named by bindings.
using System;
using Android.Runtime;

namespace Android.OS
{
    [Register("android/os/Parcel", DoNotGenerateAcw = true)]
    public sealed class Parcel : Java.Lang.Object
    {
        internal Parcel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Flags]
    public enum ParcelableWriteFlags
    {
        None = 0,
    }
}
