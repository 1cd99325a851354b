/*
 * Provides the managed side of the Java interfaces RemoteInstallService and its nested
 * FutureListener, plus an event adapter and constants. Each Invoker wraps a Java object already
 * known to implement its interface: the constructor checks the instance type, keeps a global
 * reference to the object's actual class, and each method caches its JNI method ID on first call.
 * The Implementor goes the other way: it creates a Java companion object whose futureIsNow
 * callback raises a managed EventHandler with the future wrapped in
 * RemoteInstallServiceFutureEventArgs. The static n_ methods and cached delegates let Java calls
 * reach managed implementations of either interface.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Install {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.amazon.whisperplay.install']/interface[@name='RemoteInstallService.FutureListener']"
	[global::Android.Runtime.Register ("com/amazon/whisperplay/install/RemoteInstallService$FutureListener", DoNotGenerateAcw=true)]
	internal class IRemoteInstallServiceFutureListenerInvoker : global::Java.Lang.Object, IRemoteInstallServiceFutureListener {

		/// <summary>
		/// Keyed to the interface name, so java_class_ref is the interface class; only Validate
		/// uses it, while method lookups use class_ref.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/amazon/whisperplay/install/RemoteInstallService$FutureListener", typeof (IRemoteInstallServiceFutureListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The concrete class of the wrapped object rather than the interface.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's class, created in the constructor and released
		/// in Dispose; zero after disposal.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Resolves a raw handle to an IRemoteInstallServiceFutureListener through the runtime's
		/// object lookup.
		/// </summary>
		public static IRemoteInstallServiceFutureListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IRemoteInstallServiceFutureListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle, so an object of the wrong Java type
		/// is rejected with an InvalidCastException naming both types before any peer exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				        JNIEnv.GetClassNameFromInstance (handle), "com.amazon.whisperplay.install.RemoteInstallService.FutureListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and reset keep a second Dispose from deleting the global reference
			// twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRemoteInstallServiceFutureListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference valid only in the current JNI frame, so it
			// is promoted to a global one for the invoker's lifetime and the local one is freed at
			// once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Built once and kept in a static field so the delegate stays reachable while Java may
		/// call it.
		/// </summary>
		static Delegate cb_futureIsNow_Ljava_util_concurrent_Future_;
#pragma warning disable 0169
		static Delegate GetFutureIsNow_Ljava_util_concurrent_Future_Handler ()
		{
			if (cb_futureIsNow_Ljava_util_concurrent_Future_ == null)
				cb_futureIsNow_Ljava_util_concurrent_Future_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_FutureIsNow_Ljava_util_concurrent_Future_);
			return cb_futureIsNow_Ljava_util_concurrent_Future_;
		}

		/// <summary>
		/// Java-to-managed entry for futureIsNow: the listener and the future are both looked up
		/// without taking ownership, since Java owns the references it passes in.
		/// </summary>
		static void n_FutureIsNow_Ljava_util_concurrent_Future_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IRemoteInstallServiceFutureListener __this = global::Java.Lang.Object.GetObject<IRemoteInstallServiceFutureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Concurrent.IFuture p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.IFuture> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.FutureIsNow (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per invoker instance, resolved against the wrapped object's own class
		/// on first call.
		/// </summary>
		IntPtr id_futureIsNow_Ljava_util_concurrent_Future_;
		public unsafe void FutureIsNow (global::Java.Util.Concurrent.IFuture p0)
		{
			if (id_futureIsNow_Ljava_util_concurrent_Future_ == IntPtr.Zero)
				id_futureIsNow_Ljava_util_concurrent_Future_ = JNIEnv.GetMethodID (class_ref, "futureIsNow", "(Ljava/util/concurrent/Future;)V");
			JValue* __args = stackalloc JValue [1];
			// Passes the future's existing handle, or a Java null when p0 is null.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_futureIsNow_Ljava_util_concurrent_Future_, __args);
		}

	}

	/// <summary>
	/// Carries the future handed to FutureIsNow so event handlers can read it as P0.
	/// </summary>
	public class RemoteInstallServiceFutureEventArgs : global::System.EventArgs {

		public RemoteInstallServiceFutureEventArgs (global::Java.Util.Concurrent.IFuture p0)
		{
			this.p0 = p0;
		}

		global::Java.Util.Concurrent.IFuture p0;
		public global::Java.Util.Concurrent.IFuture P0 {
			get { return p0; }
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.amazon.whisperplay.install']/interface[@name='RemoteInstallService.FutureListener']"
	[global::Android.Runtime.Register ("mono/com/amazon/whisperplay/install/RemoteInstallService_FutureListenerImplementor")]
	internal sealed class IRemoteInstallServiceFutureListenerImplementor : global::Java.Lang.Object, IRemoteInstallServiceFutureListener {

		/// <summary>
		/// Passed unchanged as the sender of every event raised by FutureIsNow.
		/// </summary>
		object sender;

		/// <summary>
		/// The Java companion object is created first and its local reference handed to the base
		/// constructor; FinishCreateInstance then completes construction with this peer already
		/// bound to the handle.
		/// </summary>
		public IRemoteInstallServiceFutureListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/amazon/whisperplay/install/RemoteInstallService_FutureListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// A public delegate field, so callers add or remove handlers on it directly; __IsEmpty
		/// reads it to tell whether any handler remains.
		/// </summary>
		public EventHandler<RemoteInstallServiceFutureEventArgs> Handler;
		public void FutureIsNow (global::Java.Util.Concurrent.IFuture p0)
		{
			// Copying to a local first means a handler removed on another thread between the check
			// and the call cannot cause a null dereference.
			var __h = Handler;
			if (__h != null)
				__h (sender, new RemoteInstallServiceFutureEventArgs (p0));
		}

		internal static bool __IsEmpty (IRemoteInstallServiceFutureListenerImplementor value)
		{
			// True once every handler has been removed.
			return value.Handler == null;
		}
	}

	/// <summary>
	/// Holds the interface constant in a class; the internal constructor stops code outside this
	/// assembly from subclassing it.
	/// </summary>
	[global::Android.Runtime.Register("com/amazon/whisperplay/install/RemoteInstallService", DoNotGenerateAcw=true)]
	public abstract class RemoteInstallService : global::Java.Lang.Object {
		
		[global::Android.Runtime.Register ("PACKAGE_NOT_INSTALLED")]
		public const string PackageNotInstalled = (string) "PACKAGE_NOT_INSTALLED";
		
		internal RemoteInstallService ()
		{
		}
	}

	/// <summary>
	/// Marked obsolete in favour of RemoteInstallService, whose constant it inherits; the private
	/// constructor allows no subclasses or instances.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/install/RemoteInstallService", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'RemoteInstallService' type. This type will be removed in a future release.")]
	public abstract class RemoteInstallServiceConsts : global::Com.Amazon.Whisperplay.Install.RemoteInstallService {

		private RemoteInstallServiceConsts ()
		{
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.amazon.whisperplay.install']/interface[@name='RemoteInstallService']"
	[global::Android.Runtime.Register ("com/amazon/whisperplay/install/RemoteInstallService", DoNotGenerateAcw=true)]
	internal class IRemoteInstallServiceInvoker : global::Java.Lang.Object, IRemoteInstallService {

		/// <summary>
		/// Keyed to the interface name; java_class_ref from it is used only for the type check in
		/// Validate.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/amazon/whisperplay/install/RemoteInstallService", typeof (IRemoteInstallServiceInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's class, owned by this invoker and released in
		/// Dispose.
		/// </summary>
		IntPtr class_ref;

		public static IRemoteInstallService GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IRemoteInstallService> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle of the wrong type throws before any peer
		/// is created.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				        JNIEnv.GetClassNameFromInstance (handle), "com.amazon.whisperplay.install.RemoteInstallService"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and reset make repeated Dispose calls harmless for the class
			// reference.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRemoteInstallServiceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one so the cached method IDs stay
			// tied to a live class.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Java-to-managed entry; the peer is looked up as IRemoteInstallService, so any managed
		/// implementation answers, not only this invoker.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Amazon.Whisperplay.Install.IRemoteInstallService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Name);
		}
#pragma warning restore 0169

		IntPtr id_getName;
		public string Name {
			get {
				// Looked up once per instance from the concrete class, then reused.
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference that GetString frees after copying; a
				// Java null gives null.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getName), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUniqueIdentifier;
#pragma warning disable 0169
		static Delegate GetGetUniqueIdentifierHandler ()
		{
			// Same one-time delegate caching as for getName.
			if (cb_getUniqueIdentifier == null)
				cb_getUniqueIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUniqueIdentifier);
			return cb_getUniqueIdentifier;
		}

		static IntPtr n_GetUniqueIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Amazon.Whisperplay.Install.IRemoteInstallService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UniqueIdentifier);
		}
#pragma warning restore 0169

		IntPtr id_getUniqueIdentifier;
		public string UniqueIdentifier {
			get {
				// Cached on first use, as with getName.
				if (id_getUniqueIdentifier == IntPtr.Zero)
					id_getUniqueIdentifier = JNIEnv.GetMethodID (class_ref, "getUniqueIdentifier", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getUniqueIdentifier), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInstalledPackageVersion_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetInstalledPackageVersion_Ljava_lang_String_Handler ()
		{
			if (cb_getInstalledPackageVersion_Ljava_lang_String_ == null)
				cb_getInstalledPackageVersion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetInstalledPackageVersion_Ljava_lang_String_);
			return cb_getInstalledPackageVersion_Ljava_lang_String_;
		}

		static IntPtr n_GetInstalledPackageVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Whisperplay.Install.IRemoteInstallService __this = global::Java.Lang.Object.GetObject<Com.Amazon.Whisperplay.Install.IRemoteInstallService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Result goes back to Java as a new local handle, or zero for a null future.
			return JNIEnv.ToLocalJniHandle (__this.GetInstalledPackageVersion (p0));
		}
#pragma warning restore 0169

		IntPtr id_getInstalledPackageVersion_Ljava_lang_String_;
		public unsafe Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture GetInstalledPackageVersion (string p0)
		{
			// Method ID resolved against the concrete class on first call and kept for later calls
			// on this instance.
			if (id_getInstalledPackageVersion_Ljava_lang_String_ == IntPtr.Zero)
				id_getInstalledPackageVersion_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getInstalledPackageVersion", "(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;");
			// A null p0 becomes a Java null; the local reference is deleted only after the result
			// has been wrapped.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// The returned local reference is handed to the peer with TransferLocalRef, so the
			// caller owns it.
			var __rm = global::Java.Lang.Object.GetObject<Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture> (JNIEnv.CallObjectMethod  (Handle, id_getInstalledPackageVersion_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

		static Delegate cb_installByASIN_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInstallByASIN_Ljava_lang_String_Handler ()
		{
			if (cb_installByASIN_Ljava_lang_String_ == null)
				cb_installByASIN_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_InstallByASIN_Ljava_lang_String_);
			return cb_installByASIN_Ljava_lang_String_;
		}

		static IntPtr n_InstallByASIN_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Whisperplay.Install.IRemoteInstallService __this = global::Java.Lang.Object.GetObject<Com.Amazon.Whisperplay.Install.IRemoteInstallService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Same path as getInstalledPackageVersion: borrow the string, call the managed
			// implementation, return a local handle.
			return JNIEnv.ToLocalJniHandle (__this.InstallByASIN (p0));
		}
#pragma warning restore 0169

		IntPtr id_installByASIN_Ljava_lang_String_;
		public unsafe Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture InstallByASIN (string p0)
		{
			// Cached per instance, as for the other methods.
			if (id_installByASIN_Ljava_lang_String_ == IntPtr.Zero)
				id_installByASIN_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "installByASIN", "(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// The result wraps the returned local reference; the argument string's reference is
			// freed on the next line.
			var __rm = global::Java.Lang.Object.GetObject<Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture> (JNIEnv.CallObjectMethod  (Handle, id_installByASIN_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

	}
}
