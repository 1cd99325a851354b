/*
 * Exposes a Java response object to .NET so managed code can read and write its link id, request
 * id, request status and success code, all of which live on the Java side. Each managed accessor
 * calls the matching Java method through the shared `_members` table, turning arguments into JNI
 * handles and results back into managed wrappers. For calls in the other direction, Java reaches
 * the static `n_` methods through delegates that the `Get...Handler` methods create lazily. Those
 * handler names appear in the Register attributes, which lets the runtime route Java calls into
 * managed overrides. The nested `SuccessCode` class wraps a Java enum: it reads the constants from
 * static fields and forwards `valueOf` and `values`.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Com.Amazon.Device.Simplesignin.Model;

namespace Com.Amazon.Device.Simplesignin.Model.Response
{
	/// <summary>
	/// <para>Equivalent to Web Service response methodformat defined under my Response //&lt;SDK&gt; HTTP Response Format. </para>
	/// </summary>
	/// <java-name>
	/// com/amazon/device/simplesignin/model/response/LinkUserAccountResponse
	/// </java-name>
	[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/response/LinkUserAccountResponse", DoNotGenerateAcw=true)]
	public class LinkUserAccountResponse : global::Java.Lang.Object {

		/// <summary>
		/// Cached callback delegates, one for each Java method that can call back into managed
		/// code. Each stays null until its `Get...Handler` method first runs, and they are static,
		/// so all instances share them.
		/// </summary>
		static Delegate cb_getLinkId;
		static Delegate cb_setLinkId_Ljava_lang_String_;
		static Delegate cb_getRequestId;
		static Delegate cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_;
		static Delegate cb_getRequestStatus;
		static Delegate cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_;
		static Delegate cb_canEqual_Ljava_lang_Object_;
		static Delegate cb_getSuccessCode;
		static Delegate cb_setSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_;

		/// <summary>
		/// Binding to the Java class that every call below goes through; members are looked up by
		/// strings of the form "name.signature", so a name or signature that differs from the Java
		/// declaration fails at call time, not at compile time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/response/LinkUserAccountResponse", typeof (LinkUserAccountResponse));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same member table used for calls.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the class-level member table, so code in the `Java.Lang.Object` base resolves
		/// methods against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The binding runtime compares against this class handle and the type below to tell an
		/// instance of exactly this type from a managed subclass, which decides how calls are
		/// dispatched.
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
		/// Wraps an existing Java reference without creating a Java object; `transfer` says whether
		/// this wrapper takes over the reference or leaves it with the caller.
		/// </summary>
		protected LinkUserAccountResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LinkUserAccountResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the no-argument Java constructor, used both to create and to finish
			// the instance.
			const string __id = "()V";

			// A nonzero handle means a Java peer is already attached, for example by the runtime
			// when wrapping an object that Java created, and creating another would give one
			// wrapper two Java objects.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing `GetType()` lets a managed subclass get an instance of its own Java
				// class rather than this one; the handle is attached by `SetHandle` before
				// `FinishCreateInstance`, so the steps must stay in this order.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// `TransferLocalRef` hands the local reference returned by the create call to this
				// wrapper, which then manages its lifetime.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Returns the callback delegate for Java's `getLinkId`, creating it on the first request
		/// and reusing it afterwards; the runtime finds this method by the name given in the
		/// `LinkId` getter's Register attribute.
		/// </summary>
		static Delegate GetGetLinkIdHandler ()
		{
			if (cb_getLinkId == null)
				cb_getLinkId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLinkId);
			return cb_getLinkId;
		}

		/// <summary>
		/// Runs when Java calls `getLinkId` on an object with a managed peer; it finds the managed
		/// wrapper and returns its `LinkId` as a new Java string reference.
		/// </summary>
		static IntPtr n_GetLinkId (IntPtr jnienv, IntPtr native__this)
		{
			// `DoNotTransfer` because the `this` reference belongs to the JNI caller and must not
			// be released by the wrapper.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.LinkId);
		}

		static Delegate GetSetLinkId_Ljava_lang_String_Handler ()
		{
			if (cb_setLinkId_Ljava_lang_String_ == null)
				cb_setLinkId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLinkId_Ljava_lang_String_);
			return cb_setLinkId_Ljava_lang_String_;
		}

		static void n_SetLinkId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java string is copied into a managed string without freeing the
			// argument reference, which the JNI caller still owns.
			var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LinkId = p0;
		}

		/// <summary>
		/// Both accessors forward to the Java getter and setter, so the value is stored only on the
		/// Java side and each read crosses JNI.
		/// </summary>
		public virtual unsafe string LinkId {
			[global::Android.Runtime.Register ("getLinkId", "()Ljava/lang/String;", "GetGetLinkIdHandler")]
			get {
				const string __id = "getLinkId.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// `TransferLocalRef` frees the returned local reference once it has been
					// converted into a managed string.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setLinkId", "(Ljava/lang/String;)V", "GetSetLinkId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setLinkId.(Ljava/lang/String;)V";
				// Converts the managed string into a new local Java string reference, which must
				// be released after the call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// A one-slot argument buffer on the stack, matching the single parameter of
					// `setLinkId`.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Releasing in `finally` frees the local reference even when the Java setter
					// throws, so repeated calls do not pile up local references.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Lazily creates and caches the callback delegate for Java's `getRequestId`, as the other
		/// handler methods do for their own methods.
		/// </summary>
		static Delegate GetGetRequestIdHandler ()
		{
			if (cb_getRequestId == null)
				cb_getRequestId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRequestId);
			return cb_getRequestId;
		}

		static IntPtr n_GetRequestId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference to the Java object behind the managed `RequestId`,
			// which is what Java expects back from a call returning an object.
			return JNIEnv.ToLocalJniHandle (__this.RequestId);
		}

		static Delegate GetSetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_Handler ()
		{
			if (cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ == null)
				cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_);
			return cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_;
		}

		static void n_SetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java argument in its managed type without taking ownership, because the
			// caller still owns that reference.
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestId> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestId = p0;
		}

		/// <summary>
		/// Getter and setter forward to Java's `getRequestId` and `setRequestId`; the getter wraps
		/// the returned object, and the setter passes the wrapper's Java handle.
		/// </summary>
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.RequestId RequestId {
			[global::Android.Runtime.Register ("getRequestId", "()Lcom/amazon/device/simplesignin/model/RequestId;", "GetGetRequestIdHandler")]
			get {
				const string __id = "getRequestId.()Lcom/amazon/device/simplesignin/model/RequestId;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned Java object in a managed `RequestId` and lets the wrapper
					// take the local reference.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestId> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setRequestId", "(Lcom/amazon/device/simplesignin/model/RequestId;)V", "GetSetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_Handler")]
			set {
				const string __id = "setRequestId.(Lcom/amazon/device/simplesignin/model/RequestId;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is passed as `IntPtr.Zero`, which Java receives as null;
					// otherwise the wrapper's own handle is passed.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : value.Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps `value` reachable until the Java call has returned, so its handle
					// cannot be released by a collection while Java is still using it.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate GetGetRequestStatusHandler ()
		{
			if (cb_getRequestStatus == null)
				cb_getRequestStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRequestStatus);
			return cb_getRequestStatus;
		}

		/// <summary>
		/// Runs when Java calls `getRequestStatus`; it reads the managed property and returns a new
		/// local reference to its Java object.
		/// </summary>
		static IntPtr n_GetRequestStatus (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RequestStatus);
		}

		static Delegate GetSetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_Handler ()
		{
			if (cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ == null)
				cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_);
			return cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_;
		}

		static void n_SetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestStatus = p0;
		}

		/// <summary>
		/// Same pattern as `RequestId`: the status object lives in Java, and each get or set is one
		/// JNI call.
		/// </summary>
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.RequestStatus RequestStatus {
			[global::Android.Runtime.Register ("getRequestStatus", "()Lcom/amazon/device/simplesignin/model/RequestStatus;", "GetGetRequestStatusHandler")]
			get {
				const string __id = "getRequestStatus.()Lcom/amazon/device/simplesignin/model/RequestStatus;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setRequestStatus", "(Lcom/amazon/device/simplesignin/model/RequestStatus;)V", "GetSetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_Handler")]
			set {
				const string __id = "setRequestStatus.(Lcom/amazon/device/simplesignin/model/RequestStatus;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The value is cast to `Java.Lang.Object` to read its handle; null again
					// becomes a Java null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Lazily creates and caches the delegate through which Java's `canEqual` reaches managed
		/// code.
		/// </summary>
		static Delegate GetCanEqual_Ljava_lang_Object_Handler ()
		{
			if (cb_canEqual_Ljava_lang_Object_ == null)
				cb_canEqual_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_CanEqual_Ljava_lang_Object_);
			return cb_canEqual_Ljava_lang_Object_;
		}

		/// <summary>
		/// Bridges Java's `canEqual(Object)` into the managed virtual method, so a managed override
		/// decides the result; the argument is wrapped as a plain `Java.Lang.Object`.
		/// </summary>
		static bool n_CanEqual_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CanEqual (p0);
			return __ret;
		}

		/// <summary>
		/// Calls the Java `canEqual` method with `p0`, or with a Java null when `p0` is null, and
		/// returns its boolean result directly.
		/// </summary>
		[global::Android.Runtime.Register ("canEqual", "(Ljava/lang/Object;)Z", "GetCanEqual_Ljava_lang_Object_Handler")]
		protected virtual unsafe bool CanEqual (global::Java.Lang.Object p0)
		{
			const string __id = "canEqual.(Ljava/lang/Object;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the argument alive through the Java call for the same reason as in the
				// setters.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Lazily creates and caches the delegate through which Java's `getSuccessCode` reaches
		/// managed code.
		/// </summary>
		static Delegate GetGetSuccessCodeHandler ()
		{
			if (cb_getSuccessCode == null)
				cb_getSuccessCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSuccessCode);
			return cb_getSuccessCode;
		}

		/// <summary>
		/// Runs when Java calls `getSuccessCode`; it forwards to the managed method and returns a
		/// new local reference to the enum constant it yields.
		/// </summary>
		static IntPtr n_GetSuccessCode (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetSuccessCode ());
		}

		/// <summary>
		/// Exposed as a get/set method pair, not as a property, unlike the other three values; both
		/// call straight into Java.
		/// </summary>
		[global::Android.Runtime.Register ("getSuccessCode", "()Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;", "GetGetSuccessCodeHandler")]
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode GetSuccessCode ()
		{
			const string __id = "getSuccessCode.()Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java enum constant in a managed `SuccessCode`, taking over
				// the local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate GetSetSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_Handler ()
		{
			if (cb_setSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_ == null)
				cb_setSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_);
			return cb_setSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_;
		}

		/// <summary>
		/// Runs when Java calls `setSuccessCode`; it wraps the incoming enum constant without
		/// taking ownership and passes it to the managed setter.
		/// </summary>
		static void n_SetSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSuccessCode (p0);
		}

		[global::Android.Runtime.Register ("setSuccessCode", "(Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;)V", "GetSetSuccessCode_Lcom_amazon_device_simplesignin_model_response_LinkUserAccountResponse_SuccessCode_Handler")]
		public virtual unsafe void SetSuccessCode (global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode p0)
		{
			const string __id = "setSuccessCode.(Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null becomes a Java null; otherwise the constant's Java handle is passed.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <java-name>
		/// com/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode
		/// </java-name>
		[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode", DoNotGenerateAcw=true)]
		public sealed class SuccessCode : global::Java.Lang.Enum {

			/// <summary>
			/// A separate member table for the nested enum's Java class; it is used for the enum's
			/// static fields and methods, not for those of the outer class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode", typeof (SuccessCode));

			/// <java-name>
			/// ConsentDenied
			/// </java-name>
			[global::Android.Runtime.Register ("ConsentDenied")]
			public static global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode ConsentDenied {
				get {
					// Each read fetches the Java static field again and wraps the returned local
					// reference; nothing is cached on the managed side.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode> (_members.StaticFields.GetObjectValue ("ConsentDenied.Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>
			/// LinkAlreadyExists
			/// </java-name>
			[global::Android.Runtime.Register ("LinkAlreadyExists")]
			public static global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode LinkAlreadyExists {
				get {
					// Same lookup as `ConsentDenied`, for the Java static field named
					// `LinkAlreadyExists`.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode> (_members.StaticFields.GetObjectValue ("LinkAlreadyExists.Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>
			/// LinkEstablished
			/// </java-name>
			[global::Android.Runtime.Register ("LinkEstablished")]
			public static global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode LinkEstablished {
				get {
					// Same lookup again, for the Java static field named `LinkEstablished`.
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode> (_members.StaticFields.GetObjectValue ("LinkEstablished.Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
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
			/// Internal, so managed code cannot create new constants; instances appear only by
			/// wrapping Java enum values through `GetObject`.
			/// </summary>
			internal SuccessCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// <para>Returns the enum constant of this type with the specified name. The string must match exactly an identifier used to declare an enum constant in this type. (Extraneous whitespace characters are not permitted.)</para>
			/// </summary>
			/// <returns>
			/// <para>the enum constant with the specified name </para>
			/// </returns>
			/// <java-name>
			/// valueOf
			/// </java-name>
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;", "")]
			public static unsafe global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode ValueOf (string p0)
			{
				// Converts the name into a local Java string that is freed in `finally`; under
				// Java's enum rules, a name matching no constant, or a null name, makes `valueOf`
				// throw, and the error surfaces in managed code as an exception.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// Static call, so it goes through `StaticMethods` and needs no instance
					// handle.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='LinkUserAccountResponse.SuccessCode']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;", "")]
			public static unsafe global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode[] Values ()
			{
				// Java's `values()` returns the constants in declaration order as a new array on
				// each call.
				const string __id = "values.()[Lcom/amazon/device/simplesignin/model/response/LinkUserAccountResponse$SuccessCode;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// `JNIEnv.GetArray` copies the Java array into a managed array of
					// `SuccessCode` wrappers and, with `TransferLocalRef`, releases the Java array
					// reference afterwards.
					return (global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amazon.Device.Simplesignin.Model.Response.LinkUserAccountResponse.SuccessCode));
				} finally {
				}
			}

		}
	}
}
