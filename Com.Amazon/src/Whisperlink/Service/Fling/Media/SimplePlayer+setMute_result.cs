/*
 * Managed peer of the Java SimplePlayer$setMute_result class, a serializable type that has no
 * fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMute_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMute_result", DoNotGenerateAcw=true)]
		public sealed class SetMute_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// FindClass fills java_class_handle on the first read and returns it afterwards.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMute_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetMute_result); }
			}

			/// <summary>
			/// For Java objects that already exist; transfer decides whether the reference is taken
			/// over.
			/// </summary>
			internal SetMute_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves constructors and fields by JNI name and signature.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMute_result", typeof (SetMute_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetMute_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Nothing is created when the runtime has already bound an instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, lets SetHandle own its local reference, then calls the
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
