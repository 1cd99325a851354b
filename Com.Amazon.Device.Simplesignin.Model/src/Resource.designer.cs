using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']"
	[Register ("com/amazon/device/simplesignin/model/Token", DoNotGenerateAcw=true)]
	public partial class Token : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/Token", typeof (Token));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected Token (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']/constructor[@name='Token' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Token () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		static Delegate cb_getSchema;
#pragma warning disable 0169
		static Delegate GetGetSchemaHandler ()
		{
			if (cb_getSchema == null)
				cb_getSchema = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSchema);
			return cb_getSchema;
		}

		static IntPtr n_GetSchema (IntPtr jnienv, IntPtr native__this)
		{
			Token __this = global::Java.Lang.Object.GetObject<Token> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Schema);
		}
#pragma warning restore 0169

		static Delegate cb_setSchema_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetSchema_Ljava_lang_String_Handler ()
		{
			if (cb_setSchema_Ljava_lang_String_ == null)
				cb_setSchema_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSchema_Ljava_lang_String_);
			return cb_setSchema_Ljava_lang_String_;
		}

		static void n_SetSchema_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Token __this = global::Java.Lang.Object.GetObject<Token> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Schema = p0;
		}
#pragma warning restore 0169

		public virtual unsafe string Schema {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']/method[@name='getSchema' and count(parameter)=0]"
			[Register ("getSchema", "()Ljava/lang/String;", "GetGetSchemaHandler")]
			get {
				try {
					var __r = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSchema.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__r.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']/method[@name='setSchema' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setSchema", "(Ljava/lang/String;)V", "GetSetSchema_Ljava_lang_String_Handler")]
			set {
				IntPtr native_p0 = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSchema.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static Delegate cb_canEqual_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']/method[@name='canEqual' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("canEqual", "(Ljava/lang/Object;)Z", "GetCanEqual_Ljava_lang_Object_Handler")]
		protected virtual unsafe bool CanEqual (global::Java.Lang.Object? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("canEqual.(Ljava/lang/Object;)Z", this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (p0);
			}
		}

#pragma warning disable 0169
		static Delegate GetCanEqual_Ljava_lang_Object_Handler ()
		{
			if (cb_canEqual_Ljava_lang_Object_ == null)
				cb_canEqual_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_CanEqual_Ljava_lang_Object_);
			return cb_canEqual_Ljava_lang_Object_;
		}

		static bool n_CanEqual_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Token __this = global::Java.Lang.Object.GetObject<Token> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CanEqual (p0);
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_getToken;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']/method[@name='getToken' and count(parameter)=0]"
		[Register ("getToken", "()Ljava/lang/String;", "GetGetTokenHandler")]
		public virtual unsafe string GetToken ()
		{
			try {
				var __r = _members.InstanceMethods.InvokeVirtualObjectMethod ("getToken.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__r.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate GetGetTokenHandler ()
		{
			if (cb_getToken == null)
				cb_getToken = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetToken);
			return cb_getToken;
		}

		static IntPtr n_GetToken (IntPtr jnienv, IntPtr native__this)
		{
			Token __this = global::Java.Lang.Object.GetObject<Token> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.GetToken ());
		}
#pragma warning restore 0169

		static Delegate cb_setToken_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='Token']/method[@name='setToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setToken", "(Ljava/lang/String;)V", "GetSetToken_Ljava_lang_String_Handler")]
		public virtual unsafe void SetToken (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setToken.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		static Delegate GetSetToken_Ljava_lang_String_Handler ()
		{
			if (cb_setToken_Ljava_lang_String_ == null)
				cb_setToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetToken_Ljava_lang_String_);
			return cb_setToken_Ljava_lang_String_;
		}

		static void n_SetToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Token __this = global::Java.Lang.Object.GetObject<Token> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetToken (p0);
		}
#pragma warning restore 0169
	}
}
