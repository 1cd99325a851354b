/*
 * Gives managed code a way to create or wrap a Java SimplePlayer$getPosition_args object, a
 * serializable type with no fields exposed here.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getPosition_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getPosition_args", DoNotGenerateAcw=true)]
		public sealed class GetPosition_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The class is looked up by its JNI name once; after that the handle lives in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getPosition_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetPosition_args); }
			}

			/// <summary>
			/// Takes an existing Java reference; transfer decides whether the wrapper owns it,
			/// copies it or leaves it alone.
			/// </summary>
			internal GetPosition_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getPosition_args", typeof (GetPosition_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetPosition_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns at once if a Java instance is already attached to this object.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the Java object, lets this peer own the returned reference, and
					// then invokes the ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
