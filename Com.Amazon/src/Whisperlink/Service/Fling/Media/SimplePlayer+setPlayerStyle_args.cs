/*
 * Managed view of the Java SimplePlayer$setPlayerStyle_args class, a serializable object with one
 * string field, styleJson; it can be built empty or from a string, and the field is read and
 * written through Java on each access.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setPlayerStyle_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPlayerStyle_args", DoNotGenerateAcw=true)]
		public sealed class SetPlayerStyle_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setPlayerStyle_args']/field[@name='styleJson']"
			[Register ("styleJson")]
			public string StyleJson {
				get {
					// The field read returns a fresh local reference; TransferLocalRef lets
					// GetString convert it and free it in one step.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("styleJson.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					// Copies value into a new Java string held as a local reference.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue ("styleJson.Ljava/lang/String;", this, new JniObjectReference (native_value));
					} finally {
						// The field holds its own reference after SetValue, so the local one is
						// released even if SetValue threw.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// Looked up by its JNI name on the first read; java_class_handle keeps the
					// handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPlayerStyle_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetPlayerStyle_args); }
			}

			internal SetPlayerStyle_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setPlayerStyle_args", typeof (SetPlayerStyle_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetPlayerStyle_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation if a Java instance is already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe SetPlayerStyle_args (string styleJson) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				// Made before the try so the finally block always frees it, and kept alive until
				// the Java constructor has received it.
				IntPtr native_styleJson = JNIEnv.NewString (styleJson);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_styleJson);
					// The signature (Ljava/lang/String;)V with the one-slot __args picks the Java
					// constructor that takes styleJson.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_styleJson);
				}
			}
		}
	}
}
