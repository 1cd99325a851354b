/*
 * Binds a Java player interface to .NET in both directions. IIface declares its operations,
 * turning each Java getter or getter/setter pair into a property and the rest into methods. Each
 * Register attribute ties a member to its Java name, its JNI signature and a connector that names
 * the handler supplying the Java-to-managed callback. IIfaceInvoker wraps a Java object that
 * already implements the interface: a managed call looks up a method ID against the object's
 * concrete class, caches it, and invokes it on Handle through JNIEnv. In the other direction, the
 * static n_ methods receive calls from Java, find the managed peer for the Java this reference and
 * forward the call to the matching IIface member.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayer
	{
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']"
		[global::Android.Runtime.Register ("com/amazon/whisperlink/service/fling/media/SimplePlayer$Iface", "", "Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker")]
		public interface IIface : IJavaObject
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='getDuration' and count(parameter)=0]"
			long Duration {
				// Read-only because only getDuration is mapped; the descriptor ()J means no
				// arguments and a Java long result, which matches the C# long.
				[Register ("getDuration", "()J", "GetGetDurationHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")] get;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='getPosition' and count(parameter)=0]"
			long Position {
				// Same shape as Duration: ()J is a getter with no arguments that returns a Java
				// long.
				[Register ("getPosition", "()J", "GetGetPositionHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")] get;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='getVolume' and count(parameter)=0]"
			double Volume {
				// ()D is the JNI descriptor for a method with no arguments that returns double.
				[Register ("getVolume", "()D", "GetGetVolumeHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")] get;
				// (D)V takes one double and returns void; the value given to the C# setter becomes
				// that argument.
				[Register ("setVolume", "(D)V", "GetSetVolume_DHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")] set;
			}

			/// <summary>
			/// isMute and setMute are merged into one read-write property; Z is the JNI descriptor
			/// for boolean.
			/// </summary>
			bool Mute {
				[Register ("isMute", "()Z", "GetIsMuteHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")] get;
				[Register ("setMute", "(Z)V", "GetSetMute_ZHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")] set;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='isMimeTypeSupported' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("isMimeTypeSupported", "(Ljava/lang/String;)Z", "GetIsMimeTypeSupported_Ljava_lang_String_Handler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			bool IsMimeTypeSupported (string p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='pause' and count(parameter)=0]"
			[Register ("pause", "()V", "GetPauseHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void Pause ();

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='play' and count(parameter)=0]"
			[Register ("play", "()V", "GetPlayHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void Play ();

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='sendCommand' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("sendCommand", "(Ljava/lang/String;)V", "GetSendCommand_Ljava_lang_String_Handler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void SendCommand (string p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='setMediaSource' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='java.lang.String']]"
			[Register ("setMediaSource", "(Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", "GetSetMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_Handler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void SetMediaSource (string p0, string p1, bool p2, bool p3, string p4);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='setPlayerStyle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setPlayerStyle", "(Ljava/lang/String;)V", "GetSetPlayerStyle_Ljava_lang_String_Handler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void SetPlayerStyle (string p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='setPositionUpdateInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setPositionUpdateInterval", "(J)V", "GetSetPositionUpdateInterval_JHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void SetPositionUpdateInterval (long p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/interface[@name='SimplePlayer.Iface']/method[@name='stop' and count(parameter)=0]"
			[Register ("stop", "()V", "GetStopHandler:Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer/IIfaceInvoker, AmazonFlingSDKXamarinBinding")]
			void Stop ();

		}
		/// <summary>
		/// DoNotGenerateAcw=true stops a Java callable wrapper from being produced for the invoker;
		/// it only wraps Java objects that already implement the interface, so it needs no Java
		/// class of its own.
		/// </summary>
		[global::Android.Runtime.Register ("com/amazon/whisperlink/service/fling/media/SimplePlayer$Iface", DoNotGenerateAcw=true)]
		internal class IIfaceInvoker : global::Java.Lang.Object, IIface {
			
			/// <summary>
			/// Returns the shared _members, so base-class JNI helpers work against the interface
			/// type.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Resolves the interface's Java class by name once, for all invokers; java_class_ref
			/// reads its handle for Validate.
			/// </summary>
			internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer$Iface", typeof (IIfaceInvoker));

			/// <summary>
			/// Handle of the interface class itself, not of any implementing class; Validate uses
			/// it only for the instance-of test.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Reports the wrapped object's concrete class (class_ref) rather than the interface;
			/// every method ID in this invoker is looked up against that same class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}
			
			/// <summary>
			/// Global reference to the wrapped object's runtime class. The constructor sets it,
			/// this instance owns it until Dispose deletes it, and it is zero after disposal.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed IIface peer for a raw JNI handle; transfer decides whether the
			/// peer takes ownership of that reference.
			/// </summary>
			public static IIface GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IIface> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the constructor's base initializer, before the base class stores the
			/// handle, so an object of the wrong class is rejected before any wrapper exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				// Passing a handle whose class does not implement the interface, such as a
				// java.lang.String, throws InvalidCastException with java.lang.String named as the
				// source type.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							 JNIEnv.GetClassNameFromInstance (handle), "com.amazon.whisperlink.service.fling.media.SimplePlayer.Iface"));
				// Returned unchanged so the check can sit inline in the base(...) call.
				return handle;
			}

			/// <summary>
			/// Releases the global class reference before the base disposes the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				// The zero check here and the reset below mean that repeated Dispose calls delete
				// the reference at most once.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Construction order: Validate checks the handle, the base stores it as transfer
			/// directs, and the body then reads the runtime class from Handle.
			/// </summary>
			public IIfaceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which is valid only for the current
				// JNI call frame.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				// Promoted to a global reference so class_ref stays valid for later calls, on any
				// thread, for as long as the invoker lives.
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				// The local reference is no longer needed once the global one exists.
				JNIEnv.DeleteLocalRef (local_ref);
			}
			
			/// <summary>
			/// Static cache of the Java-to-managed callback delegate, shared by all instances.
			/// Holding it in a static field keeps the delegate reachable while native code may
			/// still call it.
			/// </summary>
			static Delegate cb_getDuration;
#pragma warning disable 0169
			/// <summary>
			/// Connector named in Duration's Register attribute. The runtime calls it when it
			/// registers native methods for a managed class that implements IIface, and the
			/// delegate is built only on the first request.
			/// </summary>
			static Delegate GetGetDurationHandler ()
			{
				// JNINativeWrapper.CreateDelegate wraps n_GetDuration with the runtime's exception
				// handling for calls that arrive from Java.
				if (cb_getDuration == null)
					cb_getDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetDuration);
				return cb_getDuration;
			}

			/// <summary>
			/// Entry point for Java calling getDuration on a managed implementation: jnienv is the
			/// calling thread's JNI environment and native__this is the Java object.
			/// </summary>
			static long n_GetDuration (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer because the Java caller still owns native__this; the lookup
				// returns the managed object bound to it.
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Dispatches through the interface, so the managed class's own Duration getter
				// supplies the value returned to Java.
				return __this.Duration;
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cache; IntPtr.Zero means the ID has not been looked up yet.
			/// </summary>
			IntPtr id_getDuration;
			public long Duration {
				get {
					// Resolved lazily from class_ref on the first read and reused afterwards. For
					// example, reading Duration three times calls GetMethodID once and
					// CallLongMethod three times.
					if (id_getDuration == IntPtr.Zero)
						id_getDuration = JNIEnv.GetMethodID (class_ref, "getDuration", "()J");
					// A virtual call on the wrapped object, so the Java class's own implementation
					// runs.
					return JNIEnv.CallLongMethod (Handle, id_getDuration);
				}
			}

			/// <summary>
			/// Callback cache for isMute; together with cb_setMute_Z it serves the getter and
			/// setter of the same Mute property.
			/// </summary>
			static Delegate cb_isMute;
#pragma warning disable 0169
			static Delegate GetIsMuteHandler ()
			{
				if (cb_isMute == null)
					cb_isMute = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsMute);
				return cb_isMute;
			}

			static bool n_IsMute (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Mute;
			}
#pragma warning restore 0169

			static Delegate cb_setMute_Z;
#pragma warning disable 0169
			static Delegate GetSetMute_ZHandler ()
			{
				if (cb_setMute_Z == null)
					cb_setMute_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetMute_Z);
				return cb_setMute_Z;
			}

			/// <summary>
			/// Receives the boolean that Java passed to setMute and assigns it to the managed
			/// implementation's Mute.
			/// </summary>
			static void n_SetMute_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Mute = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// The getter and setter need separate IDs because isMute and setMute are distinct Java
			/// methods, with signatures ()Z and (Z)V.
			/// </summary>
			IntPtr id_isMute;
			IntPtr id_setMute_Z;
			/// <summary>
			/// unsafe is needed for the stackalloc argument buffer in the setter.
			/// </summary>
			public unsafe bool Mute {
				get {
					if (id_isMute == IntPtr.Zero)
						id_isMute = JNIEnv.GetMethodID (class_ref, "isMute", "()Z");
					return JNIEnv.CallBooleanMethod (Handle, id_isMute);
				}
				set {
					if (id_setMute_Z == IntPtr.Zero)
						id_setMute_Z = JNIEnv.GetMethodID (class_ref, "setMute", "(Z)V");
					// One JValue per Java parameter; the buffer lives on the stack and only has to
					// outlive the CallVoidMethod call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					JNIEnv.CallVoidMethod  (Handle, id_setMute_Z, __args);
				}
			}
			
			static Delegate cb_getPosition;
#pragma warning disable 0169
			static Delegate GetGetPositionHandler ()
			{
				if (cb_getPosition == null)
					cb_getPosition = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetPosition);
				return cb_getPosition;
			}

			static long n_GetPosition (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Position;
			}
#pragma warning restore 0169

			/// <summary>
			/// Kept apart from id_getDuration even though both use ()J, because a method ID belongs
			/// to one specific name and signature.
			/// </summary>
			IntPtr id_getPosition;
			public long Position {
				get {
					if (id_getPosition == IntPtr.Zero)
						id_getPosition = JNIEnv.GetMethodID (class_ref, "getPosition", "()J");
					return JNIEnv.CallLongMethod (Handle, id_getPosition);
				}
			}

			static Delegate cb_getVolume;
#pragma warning disable 0169
			static Delegate GetGetVolumeHandler ()
			{
				if (cb_getVolume == null)
					cb_getVolume = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetVolume);
				return cb_getVolume;
			}

			static double n_GetVolume (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Volume;
			}
#pragma warning restore 0169

			static Delegate cb_setVolume_D;
#pragma warning disable 0169
			static Delegate GetSetVolume_DHandler ()
			{
				if (cb_setVolume_D == null)
					cb_setVolume_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_SetVolume_D);
				return cb_setVolume_D;
			}

			/// <summary>
			/// The double that Java passes arrives as p0 and is written to the managed Volume.
			/// </summary>
			static void n_SetVolume_D (IntPtr jnienv, IntPtr native__this, double p0)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Volume = p0;
			}
#pragma warning restore 0169

			IntPtr id_getVolume;
			IntPtr id_setVolume_D;
			public unsafe double Volume {
				get {
					if (id_getVolume == IntPtr.Zero)
						id_getVolume = JNIEnv.GetMethodID (class_ref, "getVolume", "()D");
					return JNIEnv.CallDoubleMethod (Handle, id_getVolume);
				}
				set {
					if (id_setVolume_D == IntPtr.Zero)
						id_setVolume_D = JNIEnv.GetMethodID (class_ref, "setVolume", "(D)V");
					JValue* __args = stackalloc JValue [1];
					// JValue(double) fills the double slot, matching the D in (D)V.
					__args [0] = new JValue (value);
					JNIEnv.CallVoidMethod  (Handle, id_setVolume_D, __args);
				}
			}
			
			static Delegate cb_isMimeTypeSupported_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetIsMimeTypeSupported_Ljava_lang_String_Handler ()
			{
				if (cb_isMimeTypeSupported_Ljava_lang_String_ == null)
					cb_isMimeTypeSupported_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsMimeTypeSupported_Ljava_lang_String_);
				return cb_isMimeTypeSupported_Ljava_lang_String_;
			}

			/// <summary>
			/// native_p0 is a Java string reference that the caller owns.
			/// </summary>
			static bool n_IsMimeTypeSupported_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Converts the Java string to a .NET string without taking ownership of native_p0.
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				// The result goes back to Java as a boolean.
				bool __ret = __this.IsMimeTypeSupported (p0);
				return __ret;
			}
#pragma warning restore 0169

			IntPtr id_isMimeTypeSupported_Ljava_lang_String_;
			/// <summary>
			/// Managed-to-Java path for a string argument: create a Java string, pass it, then free
			/// it.
			/// </summary>
			public unsafe bool IsMimeTypeSupported (string p0)
			{
				if (id_isMimeTypeSupported_Ljava_lang_String_ == IntPtr.Zero)
					id_isMimeTypeSupported_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "isMimeTypeSupported", "(Ljava/lang/String;)Z");
				// NewString copies p0 into a new Java string, held as a local reference.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The call runs while native_p0 is still live, and its result is kept before the
				// reference is deleted.
				bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isMimeTypeSupported_Ljava_lang_String_, __args);
				// Local references pile up until the native frame returns, so deleting this one
				// keeps repeated calls within the local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}
			
			static Delegate cb_pause;
#pragma warning disable 0169
			static Delegate GetPauseHandler ()
			{
				if (cb_pause == null)
					cb_pause = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Pause);
				return cb_pause;
			}

			/// <summary>
			/// Takes only the environment and this, matching the descriptor ()V.
			/// </summary>
			static void n_Pause (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Pause ();
			}
#pragma warning restore 0169

			IntPtr id_pause;
			/// <summary>
			/// Uses the same lazy lookup as the properties, then a void call with no argument
			/// buffer.
			/// </summary>
			public void Pause ()
			{
				if (id_pause == IntPtr.Zero)
					id_pause = JNIEnv.GetMethodID (class_ref, "pause", "()V");
				JNIEnv.CallVoidMethod (Handle, id_pause);
			}
			
			static Delegate cb_play;
#pragma warning disable 0169
			static Delegate GetPlayHandler ()
			{
				if (cb_play == null)
					cb_play = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Play);
				return cb_play;
			}

			static void n_Play (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Play ();
			}
#pragma warning restore 0169

			IntPtr id_play;
			/// <summary>
			/// Same pattern as Pause, with its own cached ID for play.
			/// </summary>
			public void Play ()
			{
				if (id_play == IntPtr.Zero)
					id_play = JNIEnv.GetMethodID (class_ref, "play", "()V");
				JNIEnv.CallVoidMethod (Handle, id_play);
			}
			
			static Delegate cb_sendCommand_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSendCommand_Ljava_lang_String_Handler ()
			{
				if (cb_sendCommand_Ljava_lang_String_ == null)
					cb_sendCommand_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SendCommand_Ljava_lang_String_);
				return cb_sendCommand_Ljava_lang_String_;
			}

			static void n_SendCommand_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SendCommand (p0);
			}
#pragma warning restore 0169

			IntPtr id_sendCommand_Ljava_lang_String_;
			/// <summary>
			/// Marshals the string the same way as IsMimeTypeSupported, but the Java method returns
			/// void.
			/// </summary>
			public unsafe void SendCommand (string p0)
			{
				if (id_sendCommand_Ljava_lang_String_ == IntPtr.Zero)
					id_sendCommand_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "sendCommand", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_sendCommand_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			
			static Delegate cb_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_Handler ()
			{
				if (cb_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_ == null)
					cb_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool, IntPtr>) n_SetMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_);
				return cb_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_;
			}

			/// <summary>
			/// Three of the five Java parameters are strings and arrive as references; the two
			/// booleans arrive as plain values.
			/// </summary>
			static void n_SetMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, bool p3, IntPtr native_p4)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				// Each Java string is converted on its own; p2 and p3 pass through unchanged.
				string p4 = JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
				__this.SetMediaSource (p0, p1, p2, p3, p4);
			}
#pragma warning restore 0169

			IntPtr id_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_;
			public unsafe void SetMediaSource (string p0, string p1, bool p2, bool p3, string p4)
			{
				if (id_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_ == IntPtr.Zero)
					id_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMediaSource", "(Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V");
				// All three Java strings are created before the call and each is deleted after it;
				// the booleans need no allocation.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p1 = JNIEnv.NewString (p1);
				IntPtr native_p4 = JNIEnv.NewString (p4);
				// Slots follow the descriptor from left to right: 0 = p0, 1 = p1, 2 = p2 (Z), 3 =
				// p3 (Z), 4 = p4. Putting p4 at index 2 would pass a string where Java expects a
				// boolean.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (native_p4);
				JNIEnv.CallVoidMethod  (Handle, id_setMediaSource_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p4);
			}
			
			static Delegate cb_setPlayerStyle_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetPlayerStyle_Ljava_lang_String_Handler ()
			{
				if (cb_setPlayerStyle_Ljava_lang_String_ == null)
					cb_setPlayerStyle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPlayerStyle_Ljava_lang_String_);
				return cb_setPlayerStyle_Ljava_lang_String_;
			}

			static void n_SetPlayerStyle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetPlayerStyle (p0);
			}
#pragma warning restore 0169

			IntPtr id_setPlayerStyle_Ljava_lang_String_;
			/// <summary>
			/// A void call with one string argument, marshaled like SendCommand.
			/// </summary>
			public unsafe void SetPlayerStyle (string p0)
			{
				if (id_setPlayerStyle_Ljava_lang_String_ == IntPtr.Zero)
					id_setPlayerStyle_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setPlayerStyle", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_setPlayerStyle_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			
			static Delegate cb_setPositionUpdateInterval_J;
#pragma warning disable 0169
			static Delegate GetSetPositionUpdateInterval_JHandler ()
			{
				if (cb_setPositionUpdateInterval_J == null)
					cb_setPositionUpdateInterval_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetPositionUpdateInterval_J);
				return cb_setPositionUpdateInterval_J;
			}

			/// <summary>
			/// The long p0 arrives by value and is forwarded as it is.
			/// </summary>
			static void n_SetPositionUpdateInterval_J (IntPtr jnienv, IntPtr native__this, long p0)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SetPositionUpdateInterval (p0);
			}
#pragma warning restore 0169

			IntPtr id_setPositionUpdateInterval_J;
			/// <summary>
			/// No conversion is needed: JValue(long) carries the 64-bit value in the J slot.
			/// </summary>
			public unsafe void SetPositionUpdateInterval (long p0)
			{
				if (id_setPositionUpdateInterval_J == IntPtr.Zero)
					id_setPositionUpdateInterval_J = JNIEnv.GetMethodID (class_ref, "setPositionUpdateInterval", "(J)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod  (Handle, id_setPositionUpdateInterval_J, __args);
			}
			
			static Delegate cb_stop;
#pragma warning disable 0169
			static Delegate GetStopHandler ()
			{
				if (cb_stop == null)
					cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
				return cb_stop;
			}

			static void n_Stop (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayer.IIface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Stop ();
			}
#pragma warning restore 0169

			IntPtr id_stop;
			/// <summary>
			/// Like Play and Pause, it caches id_stop on first use and then makes a void call with
			/// no arguments.
			/// </summary>
			public void Stop ()
			{
				if (id_stop == IntPtr.Zero)
					id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
				JNIEnv.CallVoidMethod (Handle, id_stop);
			}
			
		}
	}
}
