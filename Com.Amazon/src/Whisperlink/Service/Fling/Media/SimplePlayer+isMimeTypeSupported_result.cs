/*
 * Managed view of the Java SimplePlayer$isMimeTypeSupported_result class, a serializable object
 * whose boolean success field is exposed as Success.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMimeTypeSupported_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMimeTypeSupported_result", DoNotGenerateAcw=true)]
		public sealed class IsMimeTypeSupported_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMimeTypeSupported_result']/field[@name='success']"
			[Register ("success")]
			public bool Success {
				get {
					// success.Z joins the Java field name to descriptor Z (boolean); each read
					// queries the Java object.
					return _members.InstanceFields.GetBooleanValue ("success.Z", this);
				}
				set {
					// Written directly into the Java field, so Java readers see the change at
					// once.
					_members.InstanceFields.SetValue ("success.Z", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// The first read resolves the class by its JNI name; later reads return the
					// cached handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMimeTypeSupported_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				// Gives the Java.Lang.Object base this exact class and type to compare with an
				// instance's real ones.
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IsMimeTypeSupported_result); }
			}

			internal IsMimeTypeSupported_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMimeTypeSupported_result", typeof (IsMimeTypeSupported_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe IsMimeTypeSupported_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// No new Java object is made if one is already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocation comes before SetHandle, which comes before the ()V constructor,
					// so the peer owns its reference during Java initialisation.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
