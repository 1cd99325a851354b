/*
 * Wraps the Java SimplePlayer$getDuration_args class, a serializable type with no fields exposed
 * here, so managed code can construct one or take over an existing reference.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getDuration_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getDuration_args", DoNotGenerateAcw=true)]
		public sealed class GetDuration_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// Looks the class up by its JNI name once, then returns the handle cached in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getDuration_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetDuration_args); }
			}

			internal GetDuration_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves this class's constructor by its JNI signature for the default constructor
			/// below.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getDuration_args", typeof (GetDuration_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetDuration_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound, so the body returns
				// without creating another.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// StartCreateInstance allocates the object, SetHandle takes the local
					// reference, and FinishCreateInstance runs the Java ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
