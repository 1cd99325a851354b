// Stand-in for Mono.Android's IJavaObject: an object with a Java handle; every bound Java interface derives from it.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
