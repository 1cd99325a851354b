// Stand-in for Mono.Android's JavaDictionary<K, V>: java.util.Map as a .NET IDictionary. No JVM exists here: a
// handle converts to no dictionary.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    [Register("java/util/HashMap", DoNotGenerateAcw = true)]
    public partial class JavaDictionary<K, V> : Java.Lang.Object
    {
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
    }
}
