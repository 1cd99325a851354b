/*
 * Creates or wraps a Java SimplePlayer$getMediaInfo_args object, a serializable type that exposes
 * no fields in this binding.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.getMediaInfo_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$getMediaInfo_args", DoNotGenerateAcw=true)]
		public sealed class GetMediaInfo_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// Resolves the class once through FindClass and caches its handle in
			/// java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getMediaInfo_args", ref java_class_handle);
				}
			}

			/// <summary>
			/// Both threshold members name this exact class and type, for the Java.Lang.Object base
			/// to compare against an instance's real ones.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GetMediaInfo_args); }
			}

			/// <summary>
			/// Used when a Java instance already exists; transfer tells the base whether to take
			/// the reference over.
			/// </summary>
			internal GetMediaInfo_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$getMediaInfo_args", typeof (GetMediaInfo_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe GetMediaInfo_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocation, then handle ownership, then the Java ()V constructor. Skipping
					// SetHandle would leave the peer without a handle.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
