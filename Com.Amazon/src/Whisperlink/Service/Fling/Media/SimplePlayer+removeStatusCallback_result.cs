/*
 * Managed peer of the Java SimplePlayer$removeStatusCallback_result class, a serializable type
 * that has no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.removeStatusCallback_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$removeStatusCallback_result", DoNotGenerateAcw=true)]
		public sealed class RemoveStatusCallback_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The class lookup by JNI name happens on the first read; the handle is then kept in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$removeStatusCallback_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports this exact class and type to the Java.Lang.Object base, which compares them
			/// with an instance's runtime class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (RemoveStatusCallback_result); }
			}

			/// <summary>
			/// For Java objects that already exist; transfer controls how the reference is owned.
			/// </summary>
			internal RemoveStatusCallback_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$removeStatusCallback_result", typeof (RemoveStatusCallback_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe RemoveStatusCallback_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means an instance is already bound, so nothing is created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Create, take ownership, then construct with ()V.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
