/*
 * Managed view of the Java SimplePlayer$getDuration_result class, a serializable object whose long
 * success field can be read and written from .NET.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getDuration_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getDuration_result", DoNotGenerateAcw=true)]
		public sealed class GetDuration_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getDuration_result']/field[@name='success']"
			[Register ("success")]
			public long Success {
				// success.J joins the Java field name to its JNI descriptor J (long). Each read
				// goes to the live Java field, so nothing is cached on the managed side.
				get {
					return _members.InstanceFields.GetInt64Value ("success.J", this);
				}
				// Writes through to the Java field, so Java code that reads success sees the new
				// value at once.
				set {
					_members.InstanceFields.SetValue ("success.J", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// The first read resolves the class by its JNI name; later reads return the
					// cached java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getDuration_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetDuration_result); }
			}

			internal GetDuration_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getDuration_result", typeof (GetDuration_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetDuration_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when the runtime has already attached a Java instance to this
				// peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// The object is allocated, taken over through SetHandle, then initialised by
					// the ()V constructor, in that order.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
