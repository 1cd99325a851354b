/*
 * Creates or wraps a Java SimplePlayer$seek_result object, a serializable type that exposes no
 * fields here.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.seek_result']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$seek_result", DoNotGenerateAcw=true)]
		public sealed class Seek_result : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// java_class_handle is set on the first FindClass call and reused afterwards.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$seek_result", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the Java.Lang.Object base this class and managed type to compare with an
			/// instance's real ones.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Seek_result); }
			}

			/// <summary>
			/// Wraps a Java object that already exists; transfer decides ownership.
			/// </summary>
			internal Seek_result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$seek_result", typeof (Seek_result));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Seek_result () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation if the runtime has already bound an instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocates the object, lets this peer own the returned reference, then runs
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
