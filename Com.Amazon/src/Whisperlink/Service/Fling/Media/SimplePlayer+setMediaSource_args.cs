/*
 * Managed view of the Java SimplePlayer$setMediaSource_args class, a serializable object with
 * three string fields (source, metadataJson, info) and two boolean fields (autoPlay, playInBg).
 * Every property reads or writes the live Java field: boolean fields by value, and string fields
 * by creating or releasing a Java string on each access. Instances come from the empty
 * constructor, from a five-argument constructor whose parameter order follows the Java signature,
 * or from an existing Java reference.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_args']"
		[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMediaSource_args", DoNotGenerateAcw=true)]
		public sealed class SetMediaSource_args : global::Java.Lang.Object, global::Java.IO.ISerializable
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_args']/field[@name='autoPlay']"
			[Register ("autoPlay")]
			public bool AutoPlay {
				get {
					// autoPlay.Z is the Java field name joined to descriptor Z (boolean); the
					// field is read fresh on every get.
					return _members.InstanceFields.GetBooleanValue ("autoPlay.Z", this);
				}
				set {
					_members.InstanceFields.SetValue ("autoPlay.Z", this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_args']/field[@name='info']"
			[Register ("info")]
			public string Info {
				get {
					// Each read returns a new local reference, which GetString converts and then
					// releases because of TransferLocalRef.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("info.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					// The value is copied into a Java string. The field keeps its own reference,
					// so the local one is freed in finally even when SetValue throws.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue ("info.Ljava/lang/String;", this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_args']/field[@name='metadataJson']"
			[Register ("metadataJson")]
			public string MetadataJson {
				get {
					// The same string round trip as Info, against the metadataJson field.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("metadataJson.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue ("metadataJson.Ljava/lang/String;", this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_args']/field[@name='playInBg']"
			[Register ("playInBg")]
			public bool PlayInBg {
				get {
					// The boolean field playInBg, read and written by value through descriptor Z.
					return _members.InstanceFields.GetBooleanValue ("playInBg.Z", this);
				}
				set {
					_members.InstanceFields.SetValue ("playInBg.Z", this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer.setMediaSource_args']/field[@name='source']"
			[Register ("source")]
			public string Source {
				get {
					// The same string round trip as Info, against the source field.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("source.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue ("source.Ljava/lang/String;", this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			internal static new IntPtr java_class_handle;

			internal static new IntPtr class_ref {
				get {
					// Resolved by its JNI name once and cached in java_class_handle.
					return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMediaSource_args", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SetMediaSource_args); }
			}

			internal SetMediaSource_args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$setMediaSource_args", typeof (SetMediaSource_args));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe SetMediaSource_args () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when a Java instance is already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", "")]
			public unsafe SetMediaSource_args (string source, string metadataJson, bool autoPlay, bool playInBg, string info) : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				// All three Java strings exist before the try, so the finally block can release
				// each one; the booleans need no allocation.
				IntPtr native_source = JNIEnv.NewString (source);
				IntPtr native_metadataJson = JNIEnv.NewString (metadataJson);
				IntPtr native_info = JNIEnv.NewString (info);
				try {
					// Slots follow the descriptor from left to right: 0 source, 1 metadataJson, 2
					// autoPlay (Z), 3 playInBg (Z), 4 info. Swapping info and autoPlay would put a
					// string where Java expects a boolean.
					JniArgumentValue* __args = stackalloc JniArgumentValue [5];
					__args [0] = new JniArgumentValue (native_source);
					__args [1] = new JniArgumentValue (native_metadataJson);
					__args [2] = new JniArgumentValue (autoPlay);
					__args [3] = new JniArgumentValue (playInBg);
					__args [4] = new JniArgumentValue (native_info);
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", this, __args);
				} finally {
					// Frees the three local references once the Java constructor has taken the
					// values, or after a failure inside the try.
					JNIEnv.DeleteLocalRef (native_source);
					JNIEnv.DeleteLocalRef (native_metadataJson);
					JNIEnv.DeleteLocalRef (native_info);
				}
			}
		}
	}
}
