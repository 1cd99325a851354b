/*
 * Wraps the Java SimplePlayer$pause_args class, a serializable type with no fields exposed here,
 * so it can be created or wrapped from .NET.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.pause_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$pause_args", DoNotGenerateAcw=true)]
		public sealed class Pause_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// Resolves the class once and returns the handle cached in java_class_handle from then
			/// on.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$pause_args", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports this class and managed type to the Java.Lang.Object base, for comparison
			/// with an instance's actual type.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Pause_args); }
			}

			internal Pause_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$pause_args", typeof (Pause_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Pause_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means construction has nothing to do.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Creates the Java object, hands its reference to this peer, then runs the ()V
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
