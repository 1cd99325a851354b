/*
 * Wraps the Java SimplePlayer$removeStatusCallback_args class, a serializable type that exposes no
 * fields here, so it can be created or wrapped from .NET.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.removeStatusCallback_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$removeStatusCallback_args", DoNotGenerateAcw=true)]
		public sealed class RemoveStatusCallback_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// FindClass resolves the class on the first read and afterwards returns the handle
			/// cached in java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$removeStatusCallback_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (RemoveStatusCallback_args); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer decides whether this wrapper takes
			/// ownership.
			/// </summary>
			internal RemoveStatusCallback_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves the constructor by its JNI signature for the default constructor below.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$removeStatusCallback_args", typeof (RemoveStatusCallback_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe RemoveStatusCallback_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if the runtime has already bound a Java instance to this object.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, then owns the reference via SetHandle, then runs the
					// ()V constructor on it.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
