// Stand-in for Mono.Android's Java.Lang.Object: the base class of every Java peer. No JVM exists here, so an
// instance is a plain .NET object: its Handle is the value it was given (IntPtr.Zero when created from .NET),
// Equals/GetHashCode/ToString are those of System.Object, and Dispose only clears the handle.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>Base class of Java peers; usable as a plain base class.</summary>
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr handle;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            this.handle = handle;
        }

        /// <summary>The JNI handle; IntPtr.Zero for objects created from .NET.</summary>
        public IntPtr Handle => handle;

        public virtual JniPeerMembers JniPeerMembers => _members;

        /// <summary>The Java class the binding resolves members on.</summary>
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        /// <summary>The managed type that owns the binding.</summary>
        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
        }

        /// <summary>The managed peer of a Java handle; there is no peer table here, so none is found.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            handle = IntPtr.Zero;
        }
    }
}
