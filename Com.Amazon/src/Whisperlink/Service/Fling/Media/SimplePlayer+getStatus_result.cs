/*
 * Managed peer for the Java SimplePlayer$getStatus_result class, a serializable type that exposes
 * no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getStatus_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getStatus_result", DoNotGenerateAcw=true)]
		public sealed class GetStatus_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// Resolved once through FindClass; later reads return java_class_handle directly.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getStatus_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// This class and type are reported to the Java.Lang.Object base, which compares them
			/// with an instance's actual runtime class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetStatus_result); }
			}

			/// <summary>
			/// For Java instances that already exist; transfer tells the base how to treat the
			/// reference.
			/// </summary>
			internal GetStatus_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getStatus_result", typeof (GetStatus_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetStatus_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if the runtime has already attached a Java instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Makes the Java object, hands its local reference to SetHandle, then runs the
					// ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
