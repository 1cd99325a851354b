/*
 * Managed peer for the Java SimplePlayer$sendCommand_result class, a serializable type that
 * exposes no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.sendCommand_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$sendCommand_result", DoNotGenerateAcw=true)]
		public sealed class SendCommand_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// FindClass caches the class handle in java_class_handle on first access.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$sendCommand_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SendCommand_result); }
			}

			/// <summary>
			/// Wraps an existing Java object; transfer decides whether the reference is taken over.
			/// </summary>
			internal SendCommand_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Holds the JNI constructor and field lookups for this class.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$sendCommand_result", typeof (SendCommand_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SendCommand_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Nothing is created if the runtime has already attached a Java instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, then SetHandle takes the reference, then the ()V
					// constructor runs, so the peer is known before Java initialisation.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
