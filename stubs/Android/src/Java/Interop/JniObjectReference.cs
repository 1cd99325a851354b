// Stand-in for Java.Interop's JniObjectReference: a JNI reference as a plain handle value. No JVM exists here.
using System;

namespace Java.Interop
{
    /// <summary>A JNI object reference; here only the raw handle.</summary>
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
