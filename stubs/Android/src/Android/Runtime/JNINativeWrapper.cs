// Stand-in for Mono.Android's JNINativeWrapper: wraps the callbacks Java calls into managed code.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        /// <summary>Returns the delegate itself; no Java code calls it here.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }
}
