/*
 * Managed peer for the Java SimplePlayer$addStatusCallback_result class, a serializable type that
 * exposes no fields here; it is built through its no-argument constructor or wrapped from an
 * existing reference.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.addStatusCallback_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$addStatusCallback_result", DoNotGenerateAcw=true)]
		public sealed class AddStatusCallback_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			/// <summary>
			/// Zero until class_ref first looks the class up; after that it holds the cached
			/// handle.
			/// </summary>
			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$addStatusCallback_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports this Java class and managed type, so the Java.Lang.Object base can compare
			/// them with an instance's real runtime class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (AddStatusCallback_result); }
			}

			internal AddStatusCallback_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$addStatusCallback_result", typeof (AddStatusCallback_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe AddStatusCallback_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips Java construction when the runtime has already bound an instance to this
				// object.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					// SetHandle comes between the two create calls, so the peer owns its reference
					// before the Java constructor runs.
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
