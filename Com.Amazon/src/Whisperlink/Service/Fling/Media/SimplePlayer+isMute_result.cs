/*
 * Managed view of the Java SimplePlayer$isMute_result class, a serializable object whose boolean
 * success field is exposed as Success.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMute_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMute_result", DoNotGenerateAcw=true)]
		public sealed class IsMute_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMute_result']/field[@name='success']"
			[Register ("success")]
			public bool Success {
				get {
					// Reads the Java field success, descriptor Z (boolean), fresh on every call.
					return _members.InstanceFields.GetBooleanValue ("success.Z", this);
				}
				set {
					// Writes the boolean straight into the Java object; no managed copy exists.
					_members.InstanceFields.SetValue ("success.Z", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// The class is resolved by its JNI name on first use and cached in
					// java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMute_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IsMute_result); }
			}

			/// <summary>
			/// Wraps a Java reference that already exists; transfer decides whether this object
			/// takes ownership.
			/// </summary>
			internal IsMute_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMute_result", typeof (IsMute_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe IsMute_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if the runtime has already attached a Java instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocate, let SetHandle own the local reference, then call the ()V
					// constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
