// Stand-in for Mono.Android's JavaList<T>: java.util.List as a .NET IList. No JVM exists here: a handle converts
// to no list, and a list to no handle.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    [Register("java/util/ArrayList", DoNotGenerateAcw = true)]
    public partial class JavaList<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;

        public static IntPtr ToLocalJniHandle(IList<T> items) => IntPtr.Zero;
    }
}
