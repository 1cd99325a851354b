/*
 * Managed view of the Java SimplePlayer$play_result class, which is serializable and exposes no
 * fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.play_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$play_result", DoNotGenerateAcw=true)]
		public sealed class Play_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The first access resolves the class by its JNI name and caches it in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$play_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// This class and type are what the Java.Lang.Object base compares an instance's
			/// runtime class and type against.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Play_result); }
			}

			/// <summary>
			/// Wraps an existing reference; transfer says whether to own it.
			/// </summary>
			internal Play_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$play_result", typeof (Play_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Play_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// There is nothing to build if a Java instance is already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Creates the object, gives this peer its reference, then runs the ()V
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
