/*
 * Wraps a Java discovery controller for managed callers and bridges its listener callbacks back
 * into C#. Calls go out through the shared static _members table, which names each Java method by
 * its JNI signature, such as "start.(…)V". Callbacks come back one of three ways.
 * IDiscoveryListenerInvoker wraps a Java listener object that has no managed peer.
 * IDiscoveryListenerImplementor is a Java-visible object that turns each callback into a C# event
 * raised with a stored sender. The static Get…Handler and n_… pairs route Java calls into managed
 * overrides.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Media.Controller
{
	/// <summary>
	/// <para>Searches for remote media players. </para>
	/// </summary>
	/// <java-name>com/amazon/whisperplay/fling/media/controller/DiscoveryController</java-name>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/DiscoveryController", DoNotGenerateAcw=true)]
	public class DiscoveryController : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI-callable delegate for Start(listener); it is built once by its Get…Handler
		/// method and then reused by every later lookup.
		/// </summary>
		private static Delegate cb_start_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_;
#pragma warning disable 0169
		private static Delegate cb_start_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_;
#pragma warning restore 0169
		/// <summary>
		/// Cached delegate for Stop, filled lazily by GetStopHandler.
		/// </summary>
		private static Delegate cb_stop;
		/// <summary>
		/// Handle of the Java class reference held by _members; it reads through the static table,
		/// so it needs no instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares against this class and ThresholdType to choose between a normal
		/// virtual JNI call and a non-virtual call on this class, so a managed subclass override is
		/// not re-entered.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer tells the base class whether to take
		/// ownership of the reference it is given.
		/// </summary>
		protected DiscoveryController (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe DiscoveryController (global::Android.Content.Context? ctx) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a Java peer is already bound, for example because Java created this object and
			// then activated its managed side, a second Java instance must not be made.
			if (Handle != IntPtr.Zero)
				return;

			// A single slot holds the Context handle; a null ctx is passed to Java as a null
			// reference (IntPtr.Zero).
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((ctx == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ctx).Handle);
			// StartCreateInstance makes the Java object. SetHandle binds it to this wrapper before
			// FinishCreateInstance runs the Java constructor, so any callbacks the constructor
			// makes into overridden methods can already find this managed object.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			// Keeps the Context wrapper reachable until the JNI call has returned, so its handle
			// cannot be finalized while Java still uses it.
			GC.KeepAlive (ctx);
		}

		/// <summary>
		/// The Register attribute on Start names this getter, so the runtime can bind Java's
		/// start(listener) to n_Start… when a managed subclass overrides Start; the delegate is
		/// created once and cached in the static field.
		/// </summary>
		static Delegate GetStart_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_Handler ()
		{
			if (cb_start_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_ == null)
				cb_start_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Start_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_);
			return cb_start_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_;
		}

		/// <summary>
		/// Entry point for Java calling start(listener) on a managed subclass. The arguments are
		/// JNI references owned by the caller, so they are wrapped with DoNotTransfer and not
		/// released here.
		/// </summary>
		static void n_Start_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener? listener = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
			__this.Start (listener);
		}

		[Register ("start", "(Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", "GetStart_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_Handler")]
		public virtual unsafe void Start (global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener? listener)
		{
			// A null listener becomes IntPtr.Zero, so Java receives a null argument rather than an
			// exception being thrown on the managed side.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			// The JNI signature string selects this one-argument overload of start.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("start.(Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", this, __args);
			GC.KeepAlive (listener);
		}

		/// <summary>
		/// Same caching pattern as the other handler getters, here for the overload that takes a
		/// player id string.
		/// </summary>
		static Delegate GetStart_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_Handler ()
		{
			if (cb_start_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_ == null)
				cb_start_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Start_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_);
			return cb_start_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_;
		}

		static void n_Start_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_playerId, IntPtr native_listener)
		{
			global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Turns the Java String argument into a managed string without releasing the caller's
			// reference.
			string? playerId = JNIEnv.GetString (native_playerId, JniHandleOwnership.DoNotTransfer);
			global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener? listener = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
			__this.Start (playerId, listener);
		}

		[Register ("start", "(Ljava/lang/String;Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", "GetStart_Ljava_lang_String_Lcom_amazon_whisperplay_fling_media_controller_DiscoveryController_IDiscoveryListener_Handler")]
		public virtual unsafe void Start (string? playerId, global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener? listener)
		{
			// NewString makes a JNI local reference that this method owns and must release.
			IntPtr native_playerId = JNIEnv.NewString (playerId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_playerId);
				__args [1] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("start.(Ljava/lang/String;Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", this, __args);
			} finally {
				// Runs in finally, so the local string reference is freed even when the Java call
				// throws; GC.KeepAlive likewise keeps the listener alive until the call ends.
				JNIEnv.DeleteLocalRef (native_playerId);
				GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Caches the delegate that lets Java's stop() reach a managed override through n_Stop.
		/// </summary>
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_stop;
		}

		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Stop ();
		}

		[Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			// Stop takes no arguments, so null is passed in place of an argument buffer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stop.()V", this, null);
		}

		/// <summary>
		/// Shared per-type JNI metadata: the Java class reference, the method ID cache and
		/// ManagedPeerType. Every instance call, class_ref and the threshold properties read from
		/// it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/media/controller/DiscoveryController", typeof (DiscoveryController));

		/// <summary>
		/// <para>This is used to respond to asynchronous responses from the discovery protocol. </para>
		/// </summary>
		/// <java-name>
		/// com/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener", "", "Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController/IDiscoveryListenerInvoker")]
		public interface IDiscoveryListener : IJavaObject, IDisposable {

			/// <summary>
			/// The connector string names a handler getter on IDiscoveryListenerInvoker, so Java
			/// callbacks on a managed implementer are routed through that invoker's n_ methods.
			/// </summary>
			[Register ("discoveryFailure", "()V", "GetDiscoveryFailureHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController/IDiscoveryListenerInvoker, ZenleRio")]
			void DiscoveryFailure ();

			/// <summary>
			/// p0 is the player reported by discovery; its Java type is RemoteMediaPlayer.
			/// </summary>
			[Register ("playerDiscovered", "(Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer;)V", "GetPlayerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController/IDiscoveryListenerInvoker, ZenleRio")]
			void PlayerDiscovered (Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0);

			[Register ("playerLost", "(Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer;)V", "GetPlayerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController/IDiscoveryListenerInvoker, ZenleRio")]
			void PlayerLost (Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0);
		}

		/// <summary>
		/// Managed face of a Java listener object that has no managed peer. Each interface call is
		/// forwarded to Java through a method ID looked up on the object's own class.
		/// </summary>
		[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener", DoNotGenerateAcw=true)]
		internal class IDiscoveryListenerInvoker : global::Java.Lang.Object, IDiscoveryListener {
			/// <summary>
			/// Global reference to the concrete Java class of the wrapped object, used for
			/// GetMethodID and as ThresholdClass; Dispose releases it.
			/// </summary>
			IntPtr class_ref;

			public static new IDiscoveryListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IDiscoveryListener> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, before any wrapping happens. A handle that is
			/// not a Java instance of the listener interface throws InvalidCastException naming the
			/// actual Java class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.amazon.whisperplay.fling.media.controller.DiscoveryController.IDiscoveryListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Zeroing class_ref afterwards means a second Dispose skips DeleteGlobalRef
				// instead of freeing the same reference twice.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IDiscoveryListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is valid only in the current JNI
				// frame. It is promoted to a global reference so later calls can use it, and the
				// local one is then freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Static handler getter named by the interface's connector string; it caches the
			/// delegate that dispatches Java's discoveryFailure() to the managed implementation.
			/// </summary>
			static Delegate GetDiscoveryFailureHandler ()
			{
				if (cb_discoveryFailure == null)
					cb_discoveryFailure = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DiscoveryFailure);
				return cb_discoveryFailure;
			}

			/// <summary>
			/// Looks up the managed object that implements the listener and calls its
			/// DiscoveryFailure, which for an IDiscoveryListenerImplementor raises
			/// DiscoveryFailureHandler.
			/// </summary>
			static void n_DiscoveryFailure (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.DiscoveryFailure ();
			}

			public void DiscoveryFailure ()
			{
				// The method ID is fetched on first use and then cached per invoker instance,
				// because it is resolved against this object's class_ref.
				if (id_discoveryFailure == IntPtr.Zero)
					id_discoveryFailure = JNIEnv.GetMethodID (class_ref, "discoveryFailure", "()V");
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_discoveryFailure);
			}
#pragma warning disable 0169
			static Delegate cb_discoveryFailure;
#pragma warning restore 0169
			IntPtr id_discoveryFailure;

			static Delegate GetPlayerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_Handler ()
			{
				if (cb_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ == null)
					cb_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PlayerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_);
				return cb_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_;
			}

			/// <summary>
			/// Java-to-managed path for playerDiscovered. The player argument is wrapped with
			/// DoNotTransfer because Java still owns the reference.
			/// </summary>
			static void n_PlayerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.PlayerDiscovered (p0);
			}

			public unsafe void PlayerDiscovered (global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0)
			{
				// Same lazy per-instance method ID lookup as DiscoveryFailure, keyed by the
				// RemoteMediaPlayer parameter signature.
				if (id_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ == IntPtr.Zero)
					id_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ = JNIEnv.GetMethodID (class_ref, "playerDiscovered", "(Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer;)V");
				JValue* __args = stackalloc JValue [1];
				// A null player is sent to Java as a null reference (IntPtr.Zero).
				__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_, __args);
			}
#pragma warning disable 0169
			static Delegate cb_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_;
#pragma warning restore 0169
			IntPtr id_playerDiscovered_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_;

			static Delegate GetPlayerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_Handler ()
			{
				if (cb_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ == null)
					cb_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PlayerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_);
				return cb_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_;
			}

			/// <summary>
			/// Java-to-managed path for playerLost; it mirrors the playerDiscovered bridge.
			/// </summary>
			static void n_PlayerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.IDiscoveryListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.PlayerLost (p0);
			}

			public unsafe void PlayerLost (global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0)
			{
				// Lazy method ID lookup for playerLost on the wrapped object's class.
				if (id_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ == IntPtr.Zero)
					id_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_ = JNIEnv.GetMethodID (class_ref, "playerLost", "(Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_, __args);
			}
#pragma warning disable 0169
			static Delegate cb_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_;
#pragma warning restore 0169
			IntPtr id_playerLost_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_;
			/// <summary>
			/// Metadata for the listener interface type itself. Its class reference drives the
			/// instance-of check in Validate.
			/// </summary>
			internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener", typeof (IDiscoveryListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Unlike DiscoveryController, the threshold here is the wrapped object's own class,
			/// not the interface class held in _members.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}

		/// <summary>
		/// Carries the player passed to PlayerDiscovered into a PlayerDiscoveredHandler invocation.
		/// </summary>
		public class PlayerDiscoveredEventArgs : global::System.EventArgs {

			public PlayerDiscoveredEventArgs (global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0)
			{
				this.p0 = p0;
			}

			public global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? P0 {
				get {
					return p0;
				}
			}

			global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0;
		}

		/// <summary>
		/// Carries the player passed to PlayerLost into a PlayerLostHandler invocation.
		/// </summary>
		public class PlayerLostEventArgs : global::System.EventArgs {

			public PlayerLostEventArgs (global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0)
			{
				this.p0 = p0;
			}

			public global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? P0 {
				get {
					return p0;
				}
			}

			global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0;
		}

		/// <summary>
		/// Java-visible listener that turns each callback into a C# event raised with the stored
		/// sender, so callers can subscribe with delegates instead of implementing
		/// IDiscoveryListener.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/amazon/whisperplay/fling/media/controller/DiscoveryController_IDiscoveryListenerImplementor")]
		internal sealed class IDiscoveryListenerImplementor : global::Java.Lang.Object, IDiscoveryListener {

			/// <summary>
			/// Passed as the sender argument of every event this object raises.
			/// </summary>
			object sender;

			public EventHandler? DiscoveryFailureHandler;
			public EventHandler<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.PlayerDiscoveredEventArgs>? PlayerDiscoveredHandler;
			public EventHandler<global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.PlayerLostEventArgs>? PlayerLostHandler;

			/// <summary>
			/// Java creates the instance with its no-argument constructor. FinishCreateInstance
			/// then completes construction on the handle that the base constructor has already
			/// taken ownership of.
			/// </summary>
			public IDiscoveryListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/amazon/whisperplay/fling/media/controller/DiscoveryController_IDiscoveryListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public void DiscoveryFailure ()
			{
				// The handler is copied into a local before the null check, so an unsubscribe
				// between the check and the call cannot leave a null delegate being invoked.
				var __h = DiscoveryFailureHandler;
				if (__h != null)
					__h (sender, new global::System.EventArgs ());
			}

			public void PlayerDiscovered (Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0)
			{
				var __h = PlayerDiscoveredHandler;
				// A null p0 is still delivered, wrapped in event args whose P0 is null.
				if (__h != null)
					__h (sender, new global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.PlayerDiscoveredEventArgs (p0));
			}

			public void PlayerLost (Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayer? p0)
			{
				var __h = PlayerLostHandler;
				if (__h != null)
					__h (sender, new global::Com.Amazon.Whisperplay.Fling.Media.Controller.DiscoveryController.PlayerLostEventArgs (p0));
			}

			/// <summary>
			/// Returns true only when none of the three handlers is set. For example, after the
			/// last PlayerLostHandler is removed while the other two fields are null, it returns
			/// true.
			/// </summary>
			internal static bool __IsEmpty (DiscoveryController.IDiscoveryListenerImplementor value)
			{
				return value.DiscoveryFailureHandler == null && value.PlayerDiscoveredHandler == null && value.PlayerLostHandler == null;
			}
		}

	}
}
