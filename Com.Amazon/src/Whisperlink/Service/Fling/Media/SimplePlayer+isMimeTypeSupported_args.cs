/*
 * Managed view of the Java SimplePlayer$isMimeTypeSupported_args class, a serializable object with
 * one string field, mimeType; it can be built empty or from a string, and its field is read and
 * written through Java on each access.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMimeTypeSupported_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMimeTypeSupported_args", DoNotGenerateAcw=true)]
		public sealed class IsMimeTypeSupported_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.isMimeTypeSupported_args']/field[@name='mimeType']"
			[Register ("mimeType")]
			public string MimeType {
				get {
					// GetObjectValue returns a new local reference to the Java string; GetString
					// with TransferLocalRef converts it to a .NET string and releases that
					// reference.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("mimeType.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					// NewString copies value into a Java string held as a local reference.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue ("mimeType.Ljava/lang/String;", this, new JniObjectReference (native_value));
					} finally {
						// Once set, the field keeps its own reference, so the local one is dropped
						// here whether or not SetValue threw.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// Resolves the class once and caches its handle in java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMimeTypeSupported_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IsMimeTypeSupported_args); }
			}

			internal IsMimeTypeSupported_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$isMimeTypeSupported_args", typeof (IsMimeTypeSupported_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe IsMimeTypeSupported_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if the runtime has already bound a Java instance.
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

			[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe IsMimeTypeSupported_args (string mimeType) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				// Created before the try so the finally block can always delete it; it must stay
				// alive until FinishCreateInstance has passed it to the Java constructor.
				IntPtr native_mimeType = JNIEnv.NewString (mimeType);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_mimeType);
					// Both create calls use the signature (Ljava/lang/String;)V with the same
					// one-slot __args, which selects the Java constructor that takes a string.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_mimeType);
				}
			}
		}
	}
}
