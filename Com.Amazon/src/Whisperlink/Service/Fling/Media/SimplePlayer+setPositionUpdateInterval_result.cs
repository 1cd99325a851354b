/*
 * Managed peer of the Java SimplePlayer$setPositionUpdateInterval_result class, a serializable
 * type that exposes no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setPositionUpdateInterval_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPositionUpdateInterval_result", DoNotGenerateAcw=true)]
		public sealed class SetPositionUpdateInterval_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The first read resolves the class by its JNI name; later reads return the cached
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPositionUpdateInterval_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports this class and managed type to the Java.Lang.Object base, for comparison
			/// with an instance's real ones.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetPositionUpdateInterval_result); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer decides whether this object owns it.
			/// </summary>
			internal SetPositionUpdateInterval_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPositionUpdateInterval_result", typeof (SetPositionUpdateInterval_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetPositionUpdateInterval_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already present means an instance is bound, so construction is
				// skipped.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Creates the object, takes its reference through SetHandle, then runs the ()V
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
