/*
 * Binds a Java model class to a managed wrapper so Android code can read and write the Java
 * object's fields through properties: AmazonUserId, IdentityProviderName, LinkId, LinkedTimestamp,
 * PartnerUserId and SsiToken. Each property getter or setter forwards to the matching Java method
 * through the shared _members table. Each property also has a static n_ callback and a lazily
 * cached delegate, named in its Register attribute, so Java can call into a managed subclass that
 * overrides the property. Strings cross the boundary as JNI local references, which the code
 * creates, hands over or deletes around each call.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Amazon.Device.Simplesignin.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']"
	[global::Android.Runtime.RegisterAttribute ("com/amazon/device/simplesignin/model/Link", DoNotGenerateAcw=true)]
	public class Link : global::Java.Lang.Object
	{

		/// <summary>
		/// JNI class handle for the bound Java class, read from the shared _members table rather
		/// than looked up separately.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning _members makes the inherited Java.Lang.Object machinery resolve methods
		/// against this class's Java type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class handle and managed type this binding corresponds to; both come from
		/// _members so they stay consistent with class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer states whether this wrapper takes ownership
		/// of that handle or only borrows it.
		/// </summary>
		protected Link (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/constructor[@name='Link' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Link () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this wrapper, so creating
			// another would leave two Java objects for one managed peer.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// Passing GetType() rather than the Link type lets a managed subclass get its own
				// Java instance type; the returned local reference is then owned through
				// SetHandle.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor only after SetHandle, so any callback made
				// during construction can already find this wrapper.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getter callback; stays null until the handler
		/// method is first asked for it.
		/// </summary>
		static Delegate? cb_getAmazonUserId;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute; builds the delegate on first call and returns
		/// the same one afterwards.
		/// </summary>
		static Delegate GetGetAmazonUserIdHandler ()
		{
			if (cb_getAmazonUserId == null)
				cb_getAmazonUserId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAmazonUserId));
			return cb_getAmazonUserId;
		}

		/// <summary>
		/// Entry point when Java calls getAmazonUserId on an object whose managed type overrides
		/// the property; the wrapper is looked up without taking ownership, and the managed string
		/// becomes a new Java string returned as the result.
		/// </summary>
		static IntPtr n_GetAmazonUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.AmazonUserId);
		}

		static Delegate? cb_setAmazonUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAmazonUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setAmazonUserId_Ljava_lang_String_ == null)
				cb_setAmazonUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAmazonUserId_Ljava_lang_String_));
			return cb_setAmazonUserId_Ljava_lang_String_;
		}

		/// <summary>
		/// Java owns native_p0 for the duration of the call, so both the wrapper lookup and the
		/// string copy use DoNotTransfer and free nothing.
		/// </summary>
		static void n_SetAmazonUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AmazonUserId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual so a subclass can override it; Java-side calls then reach that override through
		/// the n_ callbacks above.
		/// </summary>
		public virtual unsafe string? AmazonUserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='getAmazonUserId' and count(parameter)=0]"
			[Register ("getAmazonUserId", "()Ljava/lang/String;", "GetGetAmazonUserIdHandler")]
			get {
				try {
					// The method key joins the Java name and JNI signature, here no arguments
					// returning a String.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAmazonUserId.()Ljava/lang/String;", this, null);
					// TransferLocalRef hands the returned local reference to GetString, which
					// releases it after copying the text into a managed string.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='setAmazonUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setAmazonUserId", "(Ljava/lang/String;)V", "GetSetAmazonUserId_Ljava_lang_String_Handler")]
			set {
				// Creates a Java string as a local reference that this setter owns and must
				// delete.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// One-slot argument array on the stack, matching the single String parameter
					// in the signature; it is valid only during this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setAmazonUserId.(Ljava/lang/String;)V", this, __args);
				} finally {
					// Deleting in finally releases the local reference even when the Java setter
					// throws, so repeated sets do not exhaust the local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same lazy delegate and callback pattern as AmazonUserId, for IdentityProviderName.
		/// </summary>
		static Delegate? cb_getIdentityProviderName;
#pragma warning disable 0169
		static Delegate GetGetIdentityProviderNameHandler ()
		{
			if (cb_getIdentityProviderName == null)
				cb_getIdentityProviderName = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetIdentityProviderName));
			return cb_getIdentityProviderName;
		}

		static IntPtr n_GetIdentityProviderName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.IdentityProviderName);
		}

		static Delegate? cb_setIdentityProviderName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetIdentityProviderName_Ljava_lang_String_Handler ()
		{
			if (cb_setIdentityProviderName_Ljava_lang_String_ == null)
				cb_setIdentityProviderName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetIdentityProviderName_Ljava_lang_String_));
			return cb_setIdentityProviderName_Ljava_lang_String_;
		}

		static void n_SetIdentityProviderName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.IdentityProviderName = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same get and set marshaling as AmazonUserId: the getter copies and frees the returned
		/// string, the setter creates and deletes a temporary Java string.
		/// </summary>
		public virtual unsafe string? IdentityProviderName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='getIdentityProviderName' and count(parameter)=0]"
			[Register ("getIdentityProviderName", "()Ljava/lang/String;", "GetGetIdentityProviderNameHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getIdentityProviderName.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='setIdentityProviderName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setIdentityProviderName", "(Ljava/lang/String;)V", "GetSetIdentityProviderName_Ljava_lang_String_Handler")]
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setIdentityProviderName.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same lazy delegate and callback pattern as AmazonUserId, for LinkId.
		/// </summary>
		static Delegate? cb_getLinkId;
#pragma warning disable 0169
		static Delegate GetGetLinkIdHandler ()
		{
			if (cb_getLinkId == null)
				cb_getLinkId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetLinkId));
			return cb_getLinkId;
		}

		static IntPtr n_GetLinkId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.LinkId);
		}

		static Delegate? cb_setLinkId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLinkId_Ljava_lang_String_Handler ()
		{
			if (cb_setLinkId_Ljava_lang_String_ == null)
				cb_setLinkId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetLinkId_Ljava_lang_String_));
			return cb_setLinkId_Ljava_lang_String_;
		}

		static void n_SetLinkId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LinkId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same get and set marshaling as AmazonUserId.
		/// </summary>
		public virtual unsafe string? LinkId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='getLinkId' and count(parameter)=0]"
			[Register ("getLinkId", "()Ljava/lang/String;", "GetGetLinkIdHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getLinkId.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='setLinkId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setLinkId", "(Ljava/lang/String;)V", "GetSetLinkId_Ljava_lang_String_Handler")]
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setLinkId.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getLinkedTimestamp;
#pragma warning disable 0169
		static Delegate GetGetLinkedTimestampHandler ()
		{
			if (cb_getLinkedTimestamp == null)
				cb_getLinkedTimestamp = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_J (n_GetLinkedTimestamp));
			return cb_getLinkedTimestamp;
		}

		/// <summary>
		/// JNI type J is a 64-bit long, so the value passes straight through with no reference
		/// handling.
		/// </summary>
		static long n_GetLinkedTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.LinkedTimestamp;
		}

		static Delegate? cb_setLinkedTimestamp_J;
#pragma warning disable 0169
		static Delegate GetSetLinkedTimestamp_JHandler ()
		{
			if (cb_setLinkedTimestamp_J == null)
				cb_setLinkedTimestamp_J = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJ_V (n_SetLinkedTimestamp_J));
			return cb_setLinkedTimestamp_J;
		}

		static void n_SetLinkedTimestamp_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.LinkedTimestamp = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A primitive long property; unlike the string properties, neither accessor creates or
		/// frees references.
		/// </summary>
		public virtual unsafe long LinkedTimestamp {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='getLinkedTimestamp' and count(parameter)=0]"
			[Register ("getLinkedTimestamp", "()J", "GetGetLinkedTimestampHandler")]
			get {
				try {
					// The Int64 invoke returns the value itself, so there is no local reference to
					// transfer or release.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("getLinkedTimestamp.()J", this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='setLinkedTimestamp' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setLinkedTimestamp", "(J)V", "GetSetLinkedTimestamp_JHandler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The long is packed by value into the argument slot; nothing needs cleanup
					// afterwards.
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setLinkedTimestamp.(J)V", this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same lazy delegate and callback pattern as AmazonUserId, for PartnerUserId.
		/// </summary>
		static Delegate? cb_getPartnerUserId;
#pragma warning disable 0169
		static Delegate GetGetPartnerUserIdHandler ()
		{
			if (cb_getPartnerUserId == null)
				cb_getPartnerUserId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetPartnerUserId));
			return cb_getPartnerUserId;
		}

		static IntPtr n_GetPartnerUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.PartnerUserId);
		}

		static Delegate? cb_setPartnerUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetPartnerUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setPartnerUserId_Ljava_lang_String_ == null)
				cb_setPartnerUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetPartnerUserId_Ljava_lang_String_));
			return cb_setPartnerUserId_Ljava_lang_String_;
		}

		static void n_SetPartnerUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PartnerUserId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same get and set marshaling as AmazonUserId.
		/// </summary>
		public virtual unsafe string? PartnerUserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='getPartnerUserId' and count(parameter)=0]"
			[Register ("getPartnerUserId", "()Ljava/lang/String;", "GetGetPartnerUserIdHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPartnerUserId.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='setPartnerUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setPartnerUserId", "(Ljava/lang/String;)V", "GetSetPartnerUserId_Ljava_lang_String_Handler")]
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setPartnerUserId.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getSsiToken;
#pragma warning disable 0169
		static Delegate GetGetSsiTokenHandler ()
		{
			if (cb_getSsiToken == null)
				cb_getSsiToken = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetSsiToken));
			return cb_getSsiToken;
		}

		static IntPtr n_GetSsiToken (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle turns the managed Token wrapper into a local reference that Java
			// receives as the return value.
			return JNIEnv.ToLocalJniHandle (__this.SsiToken);
		}

		static Delegate? cb_setSsiToken_Lcom_amazon_device_simplesignin_model_Token_;
#pragma warning disable 0169
		static Delegate GetSetSsiToken_Lcom_amazon_device_simplesignin_model_Token_Handler ()
		{
			if (cb_setSsiToken_Lcom_amazon_device_simplesignin_model_Token_ == null)
				cb_setSsiToken_Lcom_amazon_device_simplesignin_model_Token_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetSsiToken_Lcom_amazon_device_simplesignin_model_Token_));
			return cb_setSsiToken_Lcom_amazon_device_simplesignin_model_Token_;
		}

		static void n_SetSsiToken_Lcom_amazon_device_simplesignin_model_Token_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming Token reference belongs to the Java caller, so it is wrapped with
			// DoNotTransfer.
			global::Com.Amazon.Device.Simplesignin.Model.Token? p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Token> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SsiToken = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Object-typed property: values travel as Token wrapper handles instead of copied strings.
		/// </summary>
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.Token? SsiToken {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='getSsiToken' and count(parameter)=0]"
			[Register ("getSsiToken", "()Lcom/amazon/device/simplesignin/model/Token;", "GetGetSsiTokenHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSsiToken.()Lcom/amazon/device/simplesignin/model/Token;", this, null);
					// GetObject takes ownership of the returned local reference and yields a Token
					// wrapper for it.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Token> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='setSsiToken' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.Token']]"
			[Register ("setSsiToken", "(Lcom/amazon/device/simplesignin/model/Token;)V", "GetSetSsiToken_Lcom_amazon_device_simplesignin_model_Token_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value becomes IntPtr.Zero, which Java sees as null; otherwise the
					// Token's existing handle is passed, so no new reference is created and none
					// is deleted.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSsiToken.(Lcom/amazon/device/simplesignin/model/Token;)V", this, __args);
				} finally {
					// Keeps the Token wrapper reachable until the Java call has returned, so its
					// handle is not released while Java still uses it.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_canEqual_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetCanEqual_Ljava_lang_Object_Handler ()
		{
			if (cb_canEqual_Ljava_lang_Object_ == null)
				cb_canEqual_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_CanEqual_Ljava_lang_Object_));
			return cb_canEqual_Ljava_lang_Object_;
		}

		/// <summary>
		/// Callback for Java calls to canEqual on a managed subclass; the argument may be any Java
		/// object and is wrapped without taking ownership.
		/// </summary>
		static bool n_CanEqual_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Link __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Link> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CanEqual (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Link']/method[@name='canEqual' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("canEqual", "(Ljava/lang/Object;)Z", "GetCanEqual_Ljava_lang_Object_Handler")]
		protected virtual unsafe bool CanEqual (global::Java.Lang.Object? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null maps to IntPtr.Zero; any other argument passes its existing handle, so
				// nothing is freed afterwards.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("canEqual.(Ljava/lang/Object;)Z", this, __args);
				return __rm;
			} finally {
				// Holds p0 alive across the Java call so its handle stays valid until the call
				// returns.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Single shared metadata table for the Java class; every accessor, constructor and
		/// callback above resolves its method IDs through it, so the class path string must name
		/// the bound Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/Link", typeof (Link));
	}
}
