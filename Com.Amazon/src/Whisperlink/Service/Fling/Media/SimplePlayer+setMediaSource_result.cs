/*
 * Creates or wraps a Java SimplePlayer$setMediaSource_result object, a serializable type that
 * exposes no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMediaSource_result", DoNotGenerateAcw=true)]
		public sealed class SetMediaSource_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The first read looks the class up by its JNI name and caches it in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMediaSource_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports this class and managed type to the Java.Lang.Object base, for comparison
			/// with an instance's runtime class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetMediaSource_result); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer sets its ownership.
			/// </summary>
			internal SetMediaSource_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMediaSource_result", typeof (SetMediaSource_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetMediaSource_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation if a Java instance is already bound.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, takes the local reference through SetHandle, then runs
					// the ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
