/*
 * Wraps the Java SimplePlayer$getStatus_args class, a serializable type that exposes no fields
 * here, so it can be created or wrapped from .NET.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getStatus_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getStatus_args", DoNotGenerateAcw=true)]
		public sealed class GetStatus_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The class is looked up by its JNI name on the first read and cached in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getStatus_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetStatus_args); }
			}

			/// <summary>
			/// Wraps a Java object that already exists; transfer controls ownership of its
			/// reference.
			/// </summary>
			internal GetStatus_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Holds the constructor lookup for this class, keyed by JNI signature.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getStatus_args", typeof (GetStatus_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetStatus_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// A handle is already present only when the runtime bound an instance first; in
				// that case no new Java object is made.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocation, SetHandle and the ()V constructor run in that order.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
