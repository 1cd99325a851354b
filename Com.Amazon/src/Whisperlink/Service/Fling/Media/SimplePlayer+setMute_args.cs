/*
 * Managed view of the Java SimplePlayer$setMute_args class, a serializable object with one boolean
 * field, mute; it can be built empty or from a bool, and the field is read and written through
 * Java.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMute_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMute_args", DoNotGenerateAcw=true)]
		public sealed class SetMute_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMute_args']/field[@name='mute']"
			[Register ("mute")]
			public bool Mute {
				get {
					// mute.Z is the field name joined to descriptor Z (boolean); every get queries
					// the Java object.
					return _members.InstanceFields.GetBooleanValue ("mute.Z", this);
				}
				set {
					// Writes the value into the Java field, with no managed copy.
					_members.InstanceFields.SetValue ("mute.Z", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// The class lookup by JNI name happens once, and java_class_handle caches the
					// result.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMute_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetMute_args); }
			}

			internal SetMute_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMute_args", typeof (SetMute_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetMute_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if a Java instance is already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Allocate, take ownership, then run the ()V constructor.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			[global::Android.Runtime.Register (".ctor", "(Z)V", "")]
			public unsafe SetMute_args (bool mute) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A bool needs no Java allocation, so the finally block has nothing to
					// release; the one-slot __args carries mute by value.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (mute);
					// The (Z)V signature selects the Java constructor that takes one boolean.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Z)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Z)V", this, __args);
				} finally {
				}
			}
		}
	}
}
