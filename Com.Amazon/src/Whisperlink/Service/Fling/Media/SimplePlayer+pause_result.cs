/*
 * Managed peer of the Java SimplePlayer$pause_result class, a serializable type that has no fields
 * in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.pause_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$pause_result", DoNotGenerateAcw=true)]
		public sealed class Pause_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// FindClass runs the lookup only while java_class_handle is still zero.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$pause_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Pause_result); }
			}

			/// <summary>
			/// Takes over or copies an existing Java reference, as transfer directs.
			/// </summary>
			internal Pause_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves this class's constructors and fields by JNI name and signature.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$pause_result", typeof (Pause_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Pause_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when a Java instance is already bound.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates, takes ownership via SetHandle, then calls the ()V constructor, so
					// the peer is registered during Java initialisation.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
