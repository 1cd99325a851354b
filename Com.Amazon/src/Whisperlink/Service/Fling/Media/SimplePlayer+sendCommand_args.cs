/*
 * Managed view of the Java SimplePlayer$sendCommand_args class, a serializable object with one
 * string field, command; it can be built empty or from a string, and the field is read and written
 * through Java on every access.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.sendCommand_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$sendCommand_args", DoNotGenerateAcw=true)]
		public sealed class SendCommand_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.sendCommand_args']/field[@name='command']"
			[Register ("command")]
			public string Command {
				get {
					// The field read yields a new local reference; GetString with TransferLocalRef
					// turns it into a .NET string and frees the reference.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("command.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					// Copies value into a new Java string that is held only as a local reference.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue ("command.Ljava/lang/String;", this, new JniObjectReference (native_value));
					} finally {
						// After SetValue the field holds its own reference, so this local one is
						// released even if SetValue threw.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// Resolved once by its JNI name; later reads use java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$sendCommand_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SendCommand_args); }
			}

			internal SendCommand_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$sendCommand_args", typeof (SendCommand_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SendCommand_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when an instance is already bound.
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
			public unsafe SendCommand_args (string command) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				// Allocated before the try so the finally block can free it; it must live until
				// the Java constructor has received it.
				IntPtr native_command = JNIEnv.NewString (command);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_command);
					// The (Ljava/lang/String;)V signature with the one-slot __args selects the
					// Java constructor that takes the command string.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_command);
				}
			}
		}
	}
}
