/*
 * Managed view of the Java SimplePlayer$setVolume_args class, a serializable object with one
 * double field, volume; it can be built empty or from a double, and the field is read and written
 * through Java.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setVolume_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setVolume_args", DoNotGenerateAcw=true)]
		public sealed class SetVolume_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setVolume_args']/field[@name='volume']"
			[Register ("volume")]
			public double Volume {
				get {
					// volume.D is the field name plus descriptor D (double); each get reads the
					// Java object directly.
					return _members.InstanceFields.GetDoubleValue ("volume.D", this);
				}
				set {
					// Writes the double into the Java field; no managed copy is kept.
					_members.InstanceFields.SetValue ("volume.D", this, value);
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// Resolved by its JNI name on the first read and cached in java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setVolume_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetVolume_args); }
			}

			internal SetVolume_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setVolume_args", typeof (SetVolume_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetVolume_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation if a Java instance is already attached.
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

			[global::Android.Runtime.Register (".ctor", "(D)V", "")]
			public unsafe SetVolume_args (double volume) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// The double travels by value in one __args slot, so the finally block has
					// nothing to release.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (volume);
					// The (D)V signature picks the Java constructor that takes one double.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(D)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(D)V", this, __args);
				} finally {
				}
			}
		}
	}
}
