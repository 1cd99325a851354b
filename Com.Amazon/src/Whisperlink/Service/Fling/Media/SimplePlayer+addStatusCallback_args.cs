/*
 * Lets managed code create or wrap a Java SimplePlayer$addStatusCallback_args object, a
 * serializable type that exposes no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.addStatusCallback_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$addStatusCallback_args", DoNotGenerateAcw=true)]
		public sealed class AddStatusCallback_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// On the first read, FindClass resolves the class by its JNI name and stores the
			/// handle in java_class_handle; later reads reuse it.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$addStatusCallback_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (AddStatusCallback_args); }
			}

			/// <summary>
			/// Wraps an existing Java reference instead of creating one; transfer decides whether
			/// this wrapper owns it.
			/// </summary>
			internal AddStatusCallback_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$addStatusCallback_args", typeof (AddStatusCallback_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe AddStatusCallback_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Handle is non-zero only when the runtime has already attached a Java instance,
				// and in that case no second object is built.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the Java object, makes this peer own the returned local reference,
					// then runs the ()V constructor on it.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
