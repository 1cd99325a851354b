/*
 * Creates or wraps a Java SimplePlayer$setPlayerStyle_result object, a serializable type that
 * exposes no fields here.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setPlayerStyle_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPlayerStyle_result", DoNotGenerateAcw=true)]
		public sealed class SetPlayerStyle_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// java_class_handle is set by the first FindClass call and reused afterwards.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPlayerStyle_result", ref java_class_handle);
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
				get { return typeof (SetPlayerStyle_result); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer governs ownership.
			/// </summary>
			internal SetPlayerStyle_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPlayerStyle_result", typeof (SetPlayerStyle_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetPlayerStyle_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when a Java instance is already bound to this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocation first, then SetHandle taking the local reference, then the ()V
					// constructor, so the peer exists during Java initialisation.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
