/*
 * Managed peer of the Java SimplePlayer$stop_result class, which is serializable and exposes no
 * fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.stop_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$stop_result", DoNotGenerateAcw=true)]
		public sealed class Stop_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// java_class_handle is filled on the first FindClass call and reused from then on.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$stop_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Stop_result); }
			}

			/// <summary>
			/// Takes an existing Java reference; transfer decides whether this wrapper owns it.
			/// </summary>
			internal Stop_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves this class's constructors and fields by JNI name and signature.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$stop_result", typeof (Stop_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Stop_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if a Java instance is already attached to this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Creates the object, lets SetHandle own its local reference, then calls the
					// ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
