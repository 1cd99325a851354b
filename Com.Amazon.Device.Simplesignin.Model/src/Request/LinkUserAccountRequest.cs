/*
 * Wraps a Java LinkUserAccountRequest object for managed code through JNI and exposes its five
 * get/set pairs as properties. Each accessor looks up its Java method by name and signature in the
 * shared static _members table, turns managed strings or objects into JNI references, calls the
 * method, and converts the result back. The static n_ methods carry calls the other way, from Java
 * into the managed property; Java reaches them through cached delegates that the Get...Handler
 * methods build. A Java instance must exist, made by the public constructor or wrapped by the
 * protected one, before any property is used.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model.Request {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model.request']/class[@name='LinkUserAccountRequest']"
	[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/request/LinkUserAccountRequest", DoNotGenerateAcw=true)]
	public partial class LinkUserAccountRequest : global::Java.Lang.Object {

		/// <summary>
		/// Returns the JNI class handle held by _members, the same value ThresholdClass gives.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's member table, so its invocation helpers
		/// look methods up on this Java class.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the binding runtime which Java class and which
		/// managed type this wrapper is bound to; both come from _members.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a new object; transfer decides
		/// whether this wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		protected LinkUserAccountRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once per type and shared by every instance; it caches method lookups keyed by
		/// strings of the form name.signature, such as
		/// getLinkToken.()Lcom/amazon/device/simplesignin/model/Token;, so each __id string must
		/// match the Java method's name and JNI signature exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/request/LinkUserAccountRequest", typeof (LinkUserAccountRequest));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model.request']/class[@name='LinkUserAccountRequest']/constructor[@name='LinkUserAccountRequest' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe LinkUserAccountRequest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already attached, so no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				
							// Calls the Java no-argument constructor; passing GetType() rather
							// than this class's own type lets a managed subclass be resolved to
							// its own Java class.
							o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
						

				// Takes ownership of the new local reference; this must happen before
				// FinishCreateInstance, which works on this wrapper's handle.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);

				// Completes construction for the Java object that is now bound to this wrapper.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Nothing is cached on the managed side, so every read calls into Java and returns
		/// whatever the Java object holds at that moment.
		/// </summary>
		public virtual unsafe string IdentityProviderName {
			[Register ("getIdentityProviderName", "()Ljava/lang/String;", "GetGetIdentityProviderNameHandler")]
			get {
				const string __id = "getIdentityProviderName.()Ljava/lang/String;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets GetString release the returned local reference after
					// copying the text; a Java null comes back as a null string.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setIdentityProviderName", "(Ljava/lang/String;)V", "GetSetIdentityProviderName_Ljava_lang_String_Handler")]
			set {
				const string __id = "setIdentityProviderName.(Ljava/lang/String;)V";
				// NewString makes a local JNI reference, which the finally block deletes even if
				// the Java call throws, so repeated sets don't pile up local references.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// One argument slot on the stack, matching the single String parameter in the
					// setter's signature.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Lazily filled by GetGetIdentityProviderNameHandler, the method that the getter's
		/// Register attribute names, and reused after the first request.
		/// </summary>
		static Delegate cb_getIdentityProviderName;
#pragma warning disable 0169
		/// <summary>
		/// JNINativeWrapper.CreateDelegate wraps the callback so that a managed exception is
		/// handled at the boundary instead of unwinding into Java.
		/// </summary>
		static Delegate GetGetIdentityProviderNameHandler ()
		{
			if (cb_getIdentityProviderName == null)
				cb_getIdentityProviderName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIdentityProviderName);
			return cb_getIdentityProviderName;
		}

		/// <summary>
		/// Runs when Java calls getIdentityProviderName on an object with a managed peer. It finds
		/// that peer without taking over the reference, reads the property so a managed override is
		/// honored, and returns the value as a new jstring.
		/// </summary>
		static IntPtr n_GetIdentityProviderName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.String __ret = __this.IdentityProviderName;
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		static Delegate cb_setIdentityProviderName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetIdentityProviderName_Ljava_lang_String_Handler ()
		{
			if (cb_setIdentityProviderName_Ljava_lang_String_ == null)
				cb_setIdentityProviderName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetIdentityProviderName_Ljava_lang_String_);
			return cb_setIdentityProviderName_Ljava_lang_String_;
		}

		static void n_SetIdentityProviderName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument belongs to the Java caller, so DoNotTransfer leaves that reference
			// alone after the text is copied.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.IdentityProviderName = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Uses the same string round trip as IdentityProviderName: the getter releases the
		/// returned local reference, and the setter deletes its temporary jstring in finally.
		/// </summary>
		public virtual unsafe string LinkSigningKey {
			[Register ("getLinkSigningKey", "()Ljava/lang/String;", "GetGetLinkSigningKeyHandler")]
			get {
				const string __id = "getLinkSigningKey.()Ljava/lang/String;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setLinkSigningKey", "(Ljava/lang/String;)V", "GetSetLinkSigningKey_Ljava_lang_String_Handler")]
			set {
				const string __id = "setLinkSigningKey.(Ljava/lang/String;)V";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Callback cache for getLinkSigningKey, filled lazily like cb_getIdentityProviderName.
		/// </summary>
		static Delegate cb_getLinkSigningKey;
#pragma warning disable 0169
		static Delegate GetGetLinkSigningKeyHandler ()
		{
			if (cb_getLinkSigningKey == null)
				cb_getLinkSigningKey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLinkSigningKey);
			return cb_getLinkSigningKey;
		}

		/// <summary>
		/// Java-to-managed entry for getLinkSigningKey; it reads the managed property and returns a
		/// new jstring.
		/// </summary>
		static IntPtr n_GetLinkSigningKey (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.String __ret = __this.LinkSigningKey;
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		static Delegate cb_setLinkSigningKey_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLinkSigningKey_Ljava_lang_String_Handler ()
		{
			if (cb_setLinkSigningKey_Ljava_lang_String_ == null)
				cb_setLinkSigningKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLinkSigningKey_Ljava_lang_String_);
			return cb_setLinkSigningKey_Ljava_lang_String_;
		}

		static void n_SetLinkSigningKey_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer keeps the Java caller's reference intact; only the copied text reaches
			// the managed setter.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.LinkSigningKey = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The value is a bound Token object rather than a string; the getter wraps the returned
		/// reference with GetObject and takes over that local reference.
		/// </summary>
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.Token LinkToken {
			[Register ("getLinkToken", "()Lcom/amazon/device/simplesignin/model/Token;", "GetGetLinkTokenHandler")]
			get {
				const string __id = "getLinkToken.()Lcom/amazon/device/simplesignin/model/Token;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Token> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
			[Register ("setLinkToken", "(Lcom/amazon/device/simplesignin/model/Token;)V", "GetSetLinkToken_Lcom_amazon_device_simplesignin_model_Token_Handler")]
			set {
				const string __id = "setLinkToken.(Lcom/amazon/device/simplesignin/model/Token;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Token goes to Java as a zero handle; otherwise the wrapper's existing
					// handle is passed, so this setter creates and deletes no reference.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed Token reachable until the Java call returns, so a
					// collection during the call can't release the handle that was passed.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback cache for getLinkToken, created on first request like the string callbacks.
		/// </summary>
		static Delegate cb_getLinkToken;
#pragma warning disable 0169
		static Delegate GetGetLinkTokenHandler ()
		{
			if (cb_getLinkToken == null)
				cb_getLinkToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLinkToken);
			return cb_getLinkToken;
		}

		static IntPtr n_GetLinkToken (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Amazon.Device.Simplesignin.Model.Token __ret = __this.LinkToken;
			// ToLocalJniHandle gives Java a new local reference to the Token's Java peer.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		static Delegate cb_setLinkToken_Lcom_amazon_device_simplesignin_model_Token_;
#pragma warning disable 0169
		static Delegate GetSetLinkToken_Lcom_amazon_device_simplesignin_model_Token_Handler ()
		{
			if (cb_setLinkToken_Lcom_amazon_device_simplesignin_model_Token_ == null)
				cb_setLinkToken_Lcom_amazon_device_simplesignin_model_Token_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLinkToken_Lcom_amazon_device_simplesignin_model_Token_);
			return cb_setLinkToken_Lcom_amazon_device_simplesignin_model_Token_;
		}

		static void n_SetLinkToken_Lcom_amazon_device_simplesignin_model_Token_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming Token reference stays with Java; GetObject only finds or creates a
			// managed wrapper for it.
			global::Com.Amazon.Device.Simplesignin.Model.Token p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Token> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.LinkToken = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string marshalling as the other string properties; both directions cross into Java
		/// on every access.
		/// </summary>
		public virtual unsafe string PartnerUserId {
			[Register ("getPartnerUserId", "()Ljava/lang/String;", "GetGetPartnerUserIdHandler")]
			get {
				const string __id = "getPartnerUserId.()Ljava/lang/String;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setPartnerUserId", "(Ljava/lang/String;)V", "GetSetPartnerUserId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setPartnerUserId.(Ljava/lang/String;)V";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Callback cache for getPartnerUserId, filled lazily and then reused.
		/// </summary>
		static Delegate cb_getPartnerUserId;
#pragma warning disable 0169
		static Delegate GetGetPartnerUserIdHandler ()
		{
			if (cb_getPartnerUserId == null)
				cb_getPartnerUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPartnerUserId);
			return cb_getPartnerUserId;
		}

		/// <summary>
		/// Java-to-managed entry for getPartnerUserId; it returns the managed value as a new
		/// jstring.
		/// </summary>
		static IntPtr n_GetPartnerUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.String __ret = __this.PartnerUserId;
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		static Delegate cb_setPartnerUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetPartnerUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setPartnerUserId_Ljava_lang_String_ == null)
				cb_setPartnerUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPartnerUserId_Ljava_lang_String_);
			return cb_setPartnerUserId_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the caller's jstring without taking it over, then routes it through the managed
		/// setter so any override runs.
		/// </summary>
		static void n_SetPartnerUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.PartnerUserId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Follows the same pattern as the other string properties: a local reference is released
		/// after each read, and a temporary jstring is deleted after each write.
		/// </summary>
		public virtual unsafe string UserLoginName {
			[Register ("getUserLoginName", "()Ljava/lang/String;", "GetGetUserLoginNameHandler")]
			get {
				const string __id = "getUserLoginName.()Ljava/lang/String;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setUserLoginName", "(Ljava/lang/String;)V", "GetSetUserLoginName_Ljava_lang_String_Handler")]
			set {
				const string __id = "setUserLoginName.(Ljava/lang/String;)V";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Callback cache for getUserLoginName, created on first request.
		/// </summary>
		static Delegate cb_getUserLoginName;
#pragma warning disable 0169
		static Delegate GetGetUserLoginNameHandler ()
		{
			if (cb_getUserLoginName == null)
				cb_getUserLoginName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUserLoginName);
			return cb_getUserLoginName;
		}

		static IntPtr n_GetUserLoginName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.String __ret = __this.UserLoginName;
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Callback cache for setUserLoginName, created on first request.
		/// </summary>
		static Delegate cb_setUserLoginName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUserLoginName_Ljava_lang_String_Handler ()
		{
			if (cb_setUserLoginName_Ljava_lang_String_ == null)
				cb_setUserLoginName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUserLoginName_Ljava_lang_String_);
			return cb_setUserLoginName_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for setUserLoginName; the caller keeps ownership of its string
		/// reference.
		/// </summary>
		static void n_SetUserLoginName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.LinkUserAccountRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UserLoginName = p0;
		}
#pragma warning restore 0169
	}
}
