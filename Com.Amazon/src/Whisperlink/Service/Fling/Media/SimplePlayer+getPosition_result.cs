/*
 * Managed view of the Java SimplePlayer$getPosition_result class, a serializable object that
 * carries a single long success field.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getPosition_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getPosition_result", DoNotGenerateAcw=true)]
		public sealed class GetPosition_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getPosition_result']/field[@name='success']"
			[Register ("success")]
			public long Success {
				// Reads the Java field success, descriptor J (long), on every call; no copy is
				// kept in .NET.
				get {
					return _members.InstanceFields.GetInt64Value ("success.J", this);
				}
				// Writes go straight to the Java field, so a later get returns exactly the value
				// that was set.
				set {
					_members.InstanceFields.SetValue ("success.J", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// FindClass fills java_class_handle on first use and returns the cached handle
					// afterwards.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getPosition_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				// Tells the Java.Lang.Object base which Java class and managed type this binding
				// stands for.
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetPosition_result); }
			}

			internal GetPosition_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getPosition_result", typeof (GetPosition_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetPosition_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when the runtime has already supplied a Java instance for this
				// peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Create, own, then construct: the local reference is handed to SetHandle
					// before the ()V constructor runs.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
