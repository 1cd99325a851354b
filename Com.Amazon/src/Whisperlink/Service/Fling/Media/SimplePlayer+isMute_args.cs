/*
 * Creates or wraps a Java SimplePlayer$isMute_args object, a serializable type that exposes no
 * fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMute_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMute_args", DoNotGenerateAcw=true)]
		public sealed class IsMute_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// java_class_handle is filled by the first FindClass call, and every later read reuses
			/// it.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMute_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IsMute_args); }
			}

			/// <summary>
			/// Used for Java objects that already exist; transfer defines ownership of the
			/// reference.
			/// </summary>
			internal IsMute_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves this class's constructor by its JNI signature.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMute_args", typeof (IsMute_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe IsMute_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java instance is already bound to this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the Java object, takes its local reference through SetHandle, and
					// runs the ()V constructor last.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
