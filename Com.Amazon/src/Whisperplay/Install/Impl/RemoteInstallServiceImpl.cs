/*
 * Wraps a Java class that implements IRemoteInstallService, so managed code can call it and
 * managed subclasses can override it. Each Java method appears twice: a public virtual member that
 * calls into Java through the static _members table, and a static n_ callback with a lazily built
 * delegate through which Java reaches an overriding managed member. String arguments become Java
 * local references for the length of a call and are deleted afterwards. Returned Java objects are
 * wrapped as IRemoteInstallServiceAsyncFuture peers that own the returned reference.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Install.Impl {
	[global::Android.Runtime.Register ("com/amazon/whisperplay/install/impl/RemoteInstallServiceImpl", DoNotGenerateAcw=true)]
	public class RemoteInstallServiceImpl : global::Java.Lang.Object, global::Com.Amazon.Whisperplay.Install.IRemoteInstallService {

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says whether this peer
		/// takes over the reference.
		/// </summary>
		protected RemoteInstallServiceImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once on first request and held in a static field, so the delegate stays reachable
		/// for as long as Java may call through it.
		/// </summary>
		static Delegate cb_getName;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute on Name's getter; the runtime asks for
		/// it when binding native methods for a managed subclass.
		/// </summary>
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Java-to-managed entry: finds the existing peer for native__this without taking
		/// ownership, reads Name (which may be overridden) and returns it as a new Java string
		/// local reference.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<RemoteInstallServiceImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Name);
		}
#pragma warning restore 0169

		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperplay.install.impl']/class[@name='RemoteInstallServiceImpl']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				
				// InvokeVirtualObjectMethod chooses a virtual or non-virtual call depending on
				// whether this is a subclass, so an override that calls base reaches the Java
				// implementation instead of calling itself again.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString free the returned local reference after copying
				// it; a Java null yields a null string.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same one-time delegate caching as for Name, here for getUniqueIdentifier.
		/// </summary>
		static Delegate cb_getUniqueIdentifier;
#pragma warning disable 0169
		static Delegate GetGetUniqueIdentifierHandler ()
		{
			if (cb_getUniqueIdentifier == null)
				cb_getUniqueIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUniqueIdentifier);
			return cb_getUniqueIdentifier;
		}

		static IntPtr n_GetUniqueIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<RemoteInstallServiceImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UniqueIdentifier);
		}
#pragma warning restore 0169

		public virtual unsafe string UniqueIdentifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperplay.install.impl']/class[@name='RemoteInstallServiceImpl']/method[@name='getUniqueIdentifier' and count(parameter)=0]"
			[Register ("getUniqueIdentifier", "()Ljava/lang/String;", "GetGetUniqueIdentifierHandler")]
			get {
				const string __id = "getUniqueIdentifier.()Ljava/lang/String;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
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

		/// <summary>
		/// Java-to-managed entry: the incoming string is copied without taking ownership because
		/// Java owns it, the possibly overridden managed method runs, and its result goes back as a
		/// new local reference, or zero when the result is null.
		/// </summary>
		static IntPtr n_GetInstalledPackageVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_packageName)
		{
			global::Com.Amazon.Whisperplay.Install.Impl.RemoteInstallServiceImpl __this = global::Java.Lang.Object.GetObject<RemoteInstallServiceImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string packageName = JNIEnv.GetString (native_packageName, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetInstalledPackageVersion (packageName));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperplay.install.impl']/class[@name='RemoteInstallServiceImpl']/method[@name='getInstalledPackageVersion' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getInstalledPackageVersion", "(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;", "GetGetInstalledPackageVersion_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture GetInstalledPackageVersion (string packageName)
		{
			const string __id = "getInstalledPackageVersion.(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;";
			// A null packageName is passed to Java as a Java null; otherwise this local reference
			// is owned here until the finally block.
			IntPtr native_packageName = JNIEnv.NewString (packageName);
			try {
				// One argument slot on the stack, valid only for the duration of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_packageName);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The wrapper takes over the returned local reference, so the caller's peer owns
				// it.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even if the Java call throws, so the string's local reference is always
				// released.
				JNIEnv.DeleteLocalRef (native_packageName);
			}
		}

		static Delegate cb_installByASIN_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInstallByASIN_Ljava_lang_String_Handler ()
		{
			if (cb_installByASIN_Ljava_lang_String_ == null)
				cb_installByASIN_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_InstallByASIN_Ljava_lang_String_);
			return cb_installByASIN_Ljava_lang_String_;
		}

		static IntPtr n_InstallByASIN_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_asin)
		{
			global::Com.Amazon.Whisperplay.Install.Impl.RemoteInstallServiceImpl __this = global::Java.Lang.Object.GetObject<RemoteInstallServiceImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string asin = JNIEnv.GetString (native_asin, JniHandleOwnership.DoNotTransfer);
			// The result is converted to a local handle for Java; a null result becomes a Java
			// null.
			return JNIEnv.ToLocalJniHandle (__this.InstallByASIN (asin));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.whisperplay.install.impl']/class[@name='RemoteInstallServiceImpl']/method[@name='installByASIN' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("installByASIN", "(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;", "GetInstallByASIN_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture InstallByASIN (string asin)
		{
			const string __id = "installByASIN.(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;";
			// Same argument handling as GetInstalledPackageVersion: the string is a local
			// reference owned until the finally block.
			IntPtr native_asin = JNIEnv.NewString (asin);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_asin);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_asin);
			}
		}

		/// <summary>
		/// Shared static table through which every __id signature string above is resolved to a
		/// Java method.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/install/impl/RemoteInstallServiceImpl", typeof (RemoteInstallServiceImpl));
		
		// The following are fields from: com.amazon.whisperplay.install.RemoteInstallService
		public static class InterfaceConsts {
			
			/// <summary>
			/// Nested copy of the interface constant, with the same value as
			/// RemoteInstallService.PackageNotInstalled.
			/// </summary>
			[global::Android.Runtime.Register ("PACKAGE_NOT_INSTALLED")]
			public const string PackageNotInstalled = "PACKAGE_NOT_INSTALLED";
		}
		
	}
}
