/*
 * Managed view of the Java SimplePlayer$getVolume_result class, a serializable object whose double
 * success field is exposed as Success.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getVolume_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getVolume_result", DoNotGenerateAcw=true)]
		public sealed class GetVolume_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getVolume_result']/field[@name='success']"
			[Register ("success")]
			public double Success {
				get {
					// success.D names the Java field and its JNI descriptor D (double); every read
					// fetches the current Java value.
					return _members.InstanceFields.GetDoubleValue ("success.D", this);
				}
				set {
					// Stores the double directly into the Java field, with no managed copy.
					_members.InstanceFields.SetValue ("success.D", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// Looks the class up by its JNI name once and keeps the handle in
					// java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getVolume_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetVolume_result); }
			}

			/// <summary>
			/// Wraps a Java object that already exists; transfer sets how its reference is owned.
			/// </summary>
			internal GetVolume_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getVolume_result", typeof (GetVolume_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetVolume_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Construction is skipped when the runtime has already bound a Java instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, takes ownership through SetHandle, then runs the ()V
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
