/*
 * Lets .NET code create or wrap a Java SimplePlayer$getVolume_args object, a serializable type
 * with no fields exposed here.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getVolume_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getVolume_args", DoNotGenerateAcw=true)]
		public sealed class GetVolume_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// FindClass caches the class handle in java_class_handle the first time and returns it
			/// afterwards.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getVolume_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetVolume_args); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer decides who owns it.
			/// </summary>
			internal GetVolume_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getVolume_args", typeof (GetVolume_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetVolume_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means a Java instance is bound, so construction is
				// skipped.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, gives this peer ownership of its reference, then calls
					// the ()V constructor, so the peer exists before Java initialisation.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
