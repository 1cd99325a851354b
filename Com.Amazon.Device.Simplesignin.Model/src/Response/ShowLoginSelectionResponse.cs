/*
 * Wraps a Java response object so managed code can read and write its link id, request id, request
 * status and user selection, each managed accessor forwarding to the matching Java getter or
 * setter through the shared _members peer table. The static cb_ fields cache delegates for calls
 * in the other direction: each Get...Handler builds its delegate on first request, and the
 * matching n_ method finds the managed wrapper for the Java instance and routes the call to the
 * virtual member, so managed overrides are reached. Instances come from the public constructor,
 * which creates a fresh Java object, or from the protected handle constructor, which adopts an
 * existing reference under the given ownership. The nested UserSelection class exposes the Java
 * enum's two constants plus its valueOf and values methods.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model.Response
{
	/// <summary>
	/// <para>Response object for show login selection call. </para>
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse", DoNotGenerateAcw=true)]
	public class ShowLoginSelectionResponse : global::Java.Lang.Object {
		/// <summary>
		/// Each of these nine cached delegates starts null and is filled once by its Get...Handler
		/// method, so the wrapper around the n_ callback is built at most once per field after the
		/// first request.
		/// </summary>
		static Delegate? cb_getLinkId;
		static Delegate? cb_setLinkId_Ljava_lang_String_;
		static Delegate? cb_getRequestId;
		static Delegate? cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_;
		static Delegate? cb_getRequestStatus;
		static Delegate? cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_;
		static Delegate? cb_canEqual_Ljava_lang_Object_;
		static Delegate? cb_getUserSelection;
		static Delegate? cb_setUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_;

		/// <summary>
		/// JNI class handle of the bound Java class, read from the static peer table rather than
		/// looked up on each call.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the static _members so every instance call made through this wrapper resolves
		/// fields and methods against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Along with ThresholdType below, reports the Java class handle and the managed type this
		/// wrapper binds, both taken from _members.
		/// </summary>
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

		/// <summary>
		/// Peer table keyed by the JNI class name; every lookup below uses a "name.signature"
		/// string, so those strings must match the Java declarations exactly or the lookup fails at
		/// run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse", typeof (ShowLoginSelectionResponse));

		/// <summary>
		/// Adopts an existing Java reference; transfer decides whether this wrapper takes over the
		/// reference or leaves it with the caller.
		/// </summary>
		protected ShowLoginSelectionResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/constructor[@name='ShowLoginSelectionResponse' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ShowLoginSelectionResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java peer is already attached, so one managed wrapper never
			// ends up holding two Java instances.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;

				// Passes GetType() rather than the declared type, so a managed subclass is created
				// with its own Java class instead of this base class.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle must be attached before FinishCreateInstance runs, because that step
				// invokes the Java constructor on this object; TransferLocalRef hands the local
				// reference over to the wrapper.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Named in the getLinkId Register attribute; returns the cached delegate around
		/// n_GetLinkId, creating it on the first request.
		/// </summary>
		static Delegate GetGetLinkIdHandler ()
		{
			if (cb_getLinkId is null)
				cb_getLinkId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLinkId);
			return cb_getLinkId;
		}

		/// <summary>
		/// Entry point for Java calls to getLinkId: finds the managed wrapper without taking
		/// ownership of the incoming reference, reads the possibly overridden LinkId, and returns
		/// it as a new Java string reference.
		/// </summary>
		static IntPtr n_GetLinkId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.LinkId);
		}

		static Delegate GetSetLinkId_Ljava_lang_String_Handler ()
		{
			if (cb_setLinkId_Ljava_lang_String_ is null)
				cb_setLinkId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLinkId_Ljava_lang_String_);
			return cb_setLinkId_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the incoming Java string with DoNotTransfer so the caller's reference is left
		/// alone, then goes through the virtual LinkId setter.
		/// </summary>
		static void n_SetLinkId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LinkId = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='getLinkId' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='setLinkId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public virtual unsafe string? LinkId {
			[Register ("getLinkId", "()Ljava/lang/String;", "GetGetLinkIdHandler")]
			get {
				try {
					// Calls the Java getter; the returned local reference is consumed by GetString
					// on the next line, which copies the text into a managed string.
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getLinkId.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setLinkId", "(Ljava/lang/String;)V", "GetSetLinkId_Ljava_lang_String_Handler")]
			set {
				// A new Java string local reference is made for the argument and deleted in the
				// finally block, so it is released even if the Java setter throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// One argument slot on the stack, matching the single parameter in the
					// setter's signature.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setLinkId.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Builds the delegate around n_GetRequestId once and reuses it; the getRequestId Register
		/// attribute refers to this method by name.
		/// </summary>
		static Delegate GetGetRequestIdHandler ()
		{
			if (cb_getRequestId is null)
				cb_getRequestId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestId);
			return cb_getRequestId;
		}

		/// <summary>
		/// Serves Java calls to getRequestId from the managed RequestId; ToLocalJniHandle yields a
		/// new local reference for the Java caller.
		/// </summary>
		static IntPtr n_GetRequestId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.RequestId);
		}

		static Delegate GetSetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_Handler ()
		{
			if (cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ is null)
				cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_);
			return cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_;
		}

		static void n_SetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the argument without taking ownership; a zero handle gives a null RequestId.
			global::Com.Amazon.Device.Simplesignin.Model.RequestId? p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestId> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestId = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='getRequestId' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='setRequestId' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.RequestId']]"
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.RequestId? RequestId {
			[Register ("getRequestId", "()Lcom/amazon/device/simplesignin/model/RequestId;", "GetGetRequestIdHandler")]
			get {
				try {
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getRequestId.()Lcom/amazon/device/simplesignin/model/RequestId;", this, null);
					// Takes over the returned local reference and yields the managed RequestId
					// wrapper for it.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestId> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setRequestId", "(Lcom/amazon/device/simplesignin/model/RequestId;)V", "GetSetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is passed to Java as a null reference; otherwise the handle of
					// the value's existing Java peer is used.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setRequestId.(Lcom/amazon/device/simplesignin/model/RequestId;)V", this, __args);
				} finally {
					// Keeps value reachable until the Java call has returned, so its handle cannot
					// be released while Java still reads it.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getRequestStatus callback, built once from n_GetRequestStatus.
		/// </summary>
		static Delegate GetGetRequestStatusHandler ()
		{
			if (cb_getRequestStatus is null)
				cb_getRequestStatus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestStatus);
			return cb_getRequestStatus;
		}

		/// <summary>
		/// Returns the managed RequestStatus to a Java caller as a new local reference.
		/// </summary>
		static IntPtr n_GetRequestStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.RequestStatus);
		}

		static Delegate GetSetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_Handler ()
		{
			if (cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ is null)
				cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_);
			return cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_;
		}

		static void n_SetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming RequestStatus reference without taking ownership before assigning
			// it through the virtual setter.
			global::Com.Amazon.Device.Simplesignin.Model.RequestStatus? p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestStatus = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='getRequestStatus' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='setRequestStatus' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.RequestStatus']]"
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.RequestStatus? RequestStatus {
			[Register ("getRequestStatus", "()Lcom/amazon/device/simplesignin/model/RequestStatus;", "GetGetRequestStatusHandler")]
			get {
				try {
					JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getRequestStatus.()Lcom/amazon/device/simplesignin/model/RequestStatus;", this, null);
					// Converts the Java result to its managed wrapper, taking over the local
					// reference.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setRequestStatus", "(Lcom/amazon/device/simplesignin/model/RequestStatus;)V", "GetSetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same null-to-zero mapping as the other setters: a null status becomes a Java
					// null argument.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setRequestStatus.(Lcom/amazon/device/simplesignin/model/RequestStatus;)V", this, __args);
				} finally {
					// Holds the status object alive across the Java call so its handle stays
					// valid.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for canEqual; the callback below uses the three-argument Func that
		/// returns bool, matching the Java signature (Ljava/lang/Object;)Z.
		/// </summary>
		static Delegate GetCanEqual_Ljava_lang_Object_Handler ()
		{
			if (cb_canEqual_Ljava_lang_Object_ is null)
				cb_canEqual_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_CanEqual_Ljava_lang_Object_);
			return cb_canEqual_Ljava_lang_Object_;
		}

		/// <summary>
		/// Lets a Java caller reach a managed override of CanEqual: both references are wrapped
		/// without ownership and the bool result is passed back unchanged.
		/// </summary>
		static bool n_CanEqual_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __result = __this.CanEqual (p0);
			return __result;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='canEqual' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("canEqual", "(Ljava/lang/Object;)Z", "GetCanEqual_Ljava_lang_Object_Handler")]
		protected virtual unsafe bool CanEqual (global::Java.Lang.Object? p0)
		{
			// Calls Java canEqual with one object argument; a null argument is sent as a zero
			// handle and KeepAlive holds it until the call returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod ("canEqual.(Ljava/lang/Object;)Z", this, __args);
				return __result;
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Builds the getUserSelection callback delegate on first request and returns the cached
		/// one afterwards.
		/// </summary>
		static Delegate GetGetUserSelectionHandler ()
		{
			if (cb_getUserSelection is null)
				cb_getUserSelection = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUserSelection);
			return cb_getUserSelection;
		}

		/// <summary>
		/// Serves Java calls to getUserSelection from the managed GetUserSelection method,
		/// returning a new local reference.
		/// </summary>
		static IntPtr n_GetUserSelection (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.GetUserSelection ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='getUserSelection' and count(parameter)=0]"
		[Register ("getUserSelection", "()Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;", "GetGetUserSelectionHandler")]
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection GetUserSelection ()
		{
			try {
				// Reads the enum constant stored on the Java object; the next line wraps it as a
				// managed UserSelection, taking over the local reference.
				JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getUserSelection.()Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;", this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection> (__result.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setUserSelection, created from n_SetUserSelection... on first use.
		/// </summary>
		static Delegate GetSetUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_Handler ()
		{
			if (cb_setUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_ is null)
				cb_setUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_);
			return cb_setUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_;
		}

		static void n_SetUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming enum reference without ownership; a zero handle becomes a null
			// argument to SetUserSelection.
			global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection? p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetUserSelection (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse']/method[@name='setUserSelection' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.response.ShowLoginSelectionResponse.UserSelection']]"
		[Register ("setUserSelection", "(Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;)V", "GetSetUserSelection_Lcom_amazon_device_simplesignin_model_response_ShowLoginSelectionResponse_UserSelection_Handler")]
		public virtual unsafe void SetUserSelection (global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null selection is passed to Java as a null reference; otherwise the enum
				// constant's own handle is used.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setUserSelection.(Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;)V", this, __args);
			} finally {
				// Keeps the selection reachable until the Java setter has returned.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// <para>UserSelection enums indicating if the user clicked on LWA button or if the user manually signed in by opening app. </para>
		/// </summary>
		/// <java-name>UserSelection</java-name>
		[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection", DoNotGenerateAcw=true)]
		public sealed class UserSelection : global::Java.Lang.Enum {
			/// <summary>
			/// Reads the Java static field LoginSelected through this nested class's own peer table
			/// and wraps the returned local reference.
			/// </summary>
			[Register ("LoginSelected")]
			public static global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection LoginSelected {
				get {
					const string __id = "LoginSelected.Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;";
					// The id string pairs the field name with its JNI type, so it must name this
					// enum's exact class path including the $ separator.
					var __o = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Same static-field read as LoginSelected, for the ManualSignIn constant.
			/// </summary>
			[Register ("ManualSignIn")]
			public static global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection ManualSignIn {
				get {
					const string __id = "ManualSignIn.Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;";
					var __o = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// This _members hides the outer class's field of the same name, so every static field
			/// and method lookup inside UserSelection targets the enum class, not the response
			/// class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection", typeof (UserSelection));

			/// <summary>
			/// JNI class handle of the enum class, taken from the nested peer table.
			/// </summary>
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

			/// <summary>
			/// Internal, so outside code gets UserSelection values only through the two constants,
			/// ValueOf or Values.
			/// </summary>
			internal UserSelection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse.UserSelection']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;", "")]
			public static unsafe global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection ValueOf (string? p0)
			{
				// The name is passed to Java as a new string local reference, deleted in the
				// finally block after the static call returns or throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// Calls the Java static valueOf, which maps a constant name such as
					// "ManualSignIn" to that constant; the next line takes over the returned
					// reference.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='ShowLoginSelectionResponse.UserSelection']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;", "")]
			public static unsafe global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection[] Values ()
			{
				try {
					JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/amazon/device/simplesignin/model/response/ShowLoginSelectionResponse$UserSelection;", null);
					// Calls Java values() and converts the returned Java array into a managed
					// array of UserSelection wrappers, consuming the array's local reference.
					return (global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection[]) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amazon.Device.Simplesignin.Model.Response.ShowLoginSelectionResponse.UserSelection));
				} finally {
				}
			}
		}
	}
}
