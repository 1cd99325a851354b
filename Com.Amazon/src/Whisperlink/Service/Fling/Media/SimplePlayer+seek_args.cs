/*
 * Managed view of the Java SimplePlayer$seek_args class, a serializable object whose long
 * positionMilliseconds field is exposed as PositionMilliseconds.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.seek_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$seek_args", DoNotGenerateAcw=true)]
		public sealed class Seek_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.seek_args']/field[@name='positionMilliseconds']"
			[Register ("positionMilliseconds")]
			public long PositionMilliseconds {
				get {
					// positionMilliseconds.J names the Java field and its descriptor J (long);
					// every read fetches the current Java value.
					return _members.InstanceFields.GetInt64Value ("positionMilliseconds.J", this);
				}
				set {
					// Writes straight into the Java field, so a later get returns the same value.
					_members.InstanceFields.SetValue ("positionMilliseconds.J", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// The first read resolves the class by its JNI name and stores it in
					// java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$seek_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Seek_args); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer sets its ownership.
			/// </summary>
			internal Seek_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Resolves fields and constructors by JNI name and signature, including the
			/// positionMilliseconds.J field used above.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$seek_args", typeof (Seek_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Seek_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when a Java instance is already attached to this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocate, take ownership through SetHandle, then run the ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}
		}
	}
}
