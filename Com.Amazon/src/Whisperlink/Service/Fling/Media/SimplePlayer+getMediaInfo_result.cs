/*
 * Managed peer of the Java SimplePlayer$getMediaInfo_result class, which is serializable and
 * exposes no fields here; instances come from the default constructor or from a wrapped Java
 * reference.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getMediaInfo_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getMediaInfo_result", DoNotGenerateAcw=true)]
		public sealed class GetMediaInfo_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// java_class_handle is filled by the first FindClass call and reused on every later
			/// read.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getMediaInfo_result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetMediaInfo_result); }
			}

			internal GetMediaInfo_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves the constructors and fields of this Java class by JNI name and signature.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getMediaInfo_result", typeof (GetMediaInfo_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetMediaInfo_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// There is nothing to create if the runtime has already bound a Java instance to
				// this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Creates the Java object, takes ownership of its local reference, then runs
					// its ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
