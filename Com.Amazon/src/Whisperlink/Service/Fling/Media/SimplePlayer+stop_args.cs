/*
 * Lets .NET create or wrap a Java SimplePlayer$stop_args object, a serializable type that exposes
 * no fields here.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.stop_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$stop_args", DoNotGenerateAcw=true)]
		public sealed class Stop_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// The class lookup by JNI name happens on the first read, and java_class_handle then
			/// caches it.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$stop_args", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the Java.Lang.Object base this exact class and type to compare with an
			/// instance's real ones.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Stop_args); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer decides ownership.
			/// </summary>
			internal Stop_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$stop_args", typeof (Stop_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Stop_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// There is nothing to create when an instance is already bound.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocate, take ownership via SetHandle, then run the ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
