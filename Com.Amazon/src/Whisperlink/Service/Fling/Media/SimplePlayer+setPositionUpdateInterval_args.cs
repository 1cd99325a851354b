/*
 * Managed view of the Java SimplePlayer$setPositionUpdateInterval_args class, a serializable
 * object with one long field, freqMs; it can be built empty or from a long, and the field is read
 * and written through Java.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setPositionUpdateInterval_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPositionUpdateInterval_args", DoNotGenerateAcw=true)]
		public sealed class SetPositionUpdateInterval_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setPositionUpdateInterval_args']/field[@name='freqMs']"
			[Register ("freqMs")]
			public long FreqMs {
				get {
					// freqMs.J joins the Java field name to descriptor J (long); every read
					// returns the current Java value.
					return _members.InstanceFields.GetInt64Value ("freqMs.J", this);
				}
				set {
					// Stores the 64-bit value straight into the Java field.
					_members.InstanceFields.SetValue ("freqMs.J", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// The class is resolved by its JNI name once and cached in java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPositionUpdateInterval_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetPositionUpdateInterval_args); }
			}

			internal SetPositionUpdateInterval_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPositionUpdateInterval_args", typeof (SetPositionUpdateInterval_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetPositionUpdateInterval_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if the runtime has already bound a Java instance.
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

			[global::Android.Runtime.Register (".ctor", "(J)V", "")]
			public unsafe SetPositionUpdateInterval_args (long freqMs) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A long travels by value in the single __args slot, so nothing needs
					// releasing in finally.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (freqMs);
					// The (J)V signature selects the Java constructor that takes one long; for
					// example, freqMs = 1000 is passed unchanged as the 64-bit J argument.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(J)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(J)V", this, __args);
				} finally {
				}
			}
		}
	}
}
