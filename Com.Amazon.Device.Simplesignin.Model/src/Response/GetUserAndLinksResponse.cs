/*
 * Wraps a Java response object in a managed peer so C# code can read and write its four values (an
 * Amazon user id string, a list of Link objects, a RequestId and a RequestStatus) and call its
 * protected canEqual check. Each managed getter or setter finds the Java method by name and JNI
 * signature through the shared static _members table, then invokes it on the peer, converting
 * strings, lists and objects between JNI handles and managed types. In the other direction, each
 * Register attribute names a static handler factory that builds and caches a delegate to an n_
 * callback. Java calls on a managed subclass can then reach the overriding C# member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model.Response {
	/// <summary>
	/// DoNotGenerateAcw=true means no Android callable wrapper is generated for this type itself,
	/// because the Java class it binds already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/response/GetUserAndLinksResponse", DoNotGenerateAcw=true)]
	public class GetUserAndLinksResponse : global::Java.Lang.Object {
		/// <summary>
		/// Keyed on the JNI class name, which must match the Register attribute above. The
		/// constructor, property and CanEqual lookups below all go through this single instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/response/GetUserAndLinksResponse", typeof (GetUserAndLinksResponse));

		/// <summary>
		/// Raw JNI class handle, exposed internally so other bindings in the assembly can reach the
		/// Java class without a fresh lookup.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning the shared table makes the base Java.Lang.Object use this class's member
			// lookups rather than its own.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Same class handle as class_ref. The runtime compares against ThresholdClass and
			// ThresholdType to tell whether an instance is exactly this type or a managed
			// subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance. transfer says whether this
		/// wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected GetUserAndLinksResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/constructor[@name='GetUserAndLinksResponse' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe GetUserAndLinksResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java no-argument constructor.
			const string __id = "()V";

			// A non-zero handle means the Java object already exists, for example when the runtime
			// built it. Returning here avoids creating a second Java instance.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Passes the runtime type, not typeof(GetUserAndLinksResponse), so that a managed
				// subclass gets a Java object matching that subclass.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The wrapper takes ownership of the returned local reference. The handle is bound
				// before FinishCreateInstance so construction completes on the object this wrapper
				// now owns.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached getter delegate. It is null until the runtime first asks for the handler, and is
		/// then reused.
		/// </summary>
		static Delegate? cb_getAmazonUserId;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the AmazonUserId getter. The runtime calls it when
		/// registering native methods for a managed subclass.
		/// </summary>
		static Delegate GetGetAmazonUserIdHandler ()
		{
			if (cb_getAmazonUserId == null)
				cb_getAmazonUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAmazonUserId);
			return cb_getAmazonUserId;
		}

		/// <summary>
		/// Entry point for Java calling getAmazonUserId on a managed subclass. It finds the
		/// existing managed wrapper and reads the virtual property, which may be overridden.
		/// </summary>
		static IntPtr n_GetAmazonUserId (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this reference belongs to the JNI caller and must not be
			// released here.
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local Java string that the JNI caller receives as the method result.
			return JNIEnv.NewString (__this.AmazonUserId);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetAmazonUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setAmazonUserId_Ljava_lang_String_ == null)
				cb_setAmazonUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAmazonUserId_Ljava_lang_String_);
			return cb_setAmazonUserId_Ljava_lang_String_;
		}

		static void n_SetAmazonUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string argument into a managed string. A null Java reference yields
			// null, which matches the string? type.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AmazonUserId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached setter delegate, filled lazily by the handler factory above.
		/// </summary>
		static Delegate? cb_setAmazonUserId_Ljava_lang_String_;
		public unsafe virtual string? AmazonUserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='getAmazonUserId' and count(parameter)=0]"
			[Register ("getAmazonUserId", "()Ljava/lang/String;", "GetGetAmazonUserIdHandler")]
			get {
				// The id combines the method name and JNI signature, and serves as the lookup key
				// for the Java method.
				const string __id = "getAmazonUserId.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef releases the returned local reference after conversion, so
					// only the managed string survives.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='setAmazonUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setAmazonUserId", "(Ljava/lang/String;)V", "GetSetAmazonUserId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setAmazonUserId.(Ljava/lang/String;)V";
				// Creates a local Java string for the argument. The finally block deletes it, so
				// the local reference does not leak even if the Java call throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// A one-slot argument array on the stack, which is why the property is marked
					// unsafe.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getLinks;
#pragma warning disable 0169
		static Delegate GetGetLinksHandler ()
		{
			if (cb_getLinks == null)
				cb_getLinks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLinks);
			return cb_getLinks;
		}

		static IntPtr n_GetLinks (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads through the virtual property, so an override in a subclass supplies the list
			// Java receives.
			var __ret = __this.Links;
			// Converts the managed list into a local Java list handle for return to the JNI
			// caller.
			return JavaList<global::Com.Amazon.Device.Simplesignin.Model.Link>.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetLinks_Ljava_util_List_Handler ()
		{
			if (cb_setLinks_Ljava_util_List_ == null)
				cb_setLinks_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLinks_Ljava_util_List_);
			return cb_setLinks_Ljava_util_List_;
		}

		static void n_SetLinks_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming Java list as a managed JavaList of Link. The caller keeps
			// ownership of the argument reference.
			var p0 = JavaList<global::Com.Amazon.Device.Simplesignin.Model.Link>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Links = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_setLinks_Ljava_util_List_;
		public unsafe virtual global::System.Collections.Generic.IList<global::Com.Amazon.Device.Simplesignin.Model.Link>? Links {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='getLinks' and count(parameter)=0]"
			[Register ("getLinks", "()Ljava/util/List;", "GetGetLinksHandler")]
			get {
				const string __id = "getLinks.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The Java list is exposed as a JavaList view, and the local reference is
					// handed over to that wrapper.
					return JavaList<global::Com.Amazon.Device.Simplesignin.Model.Link>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='setLinks' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.amazon.device.simplesignin.model.Link&gt;']]"
			[Register ("setLinks", "(Ljava/util/List;)V", "GetSetLinks_Ljava_util_List_Handler")]
			set {
				const string __id = "setLinks.(Ljava/util/List;)V";
				// Produces a local Java list handle for the managed value. It is deleted in the
				// finally block once the call returns.
				IntPtr native_value = JavaList<global::Com.Amazon.Device.Simplesignin.Model.Link>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
					// Keeps value reachable until the Java call has finished, so collection cannot
					// release its Java object mid-call.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getRequestId;
#pragma warning disable 0169
		static Delegate GetGetRequestIdHandler ()
		{
			if (cb_getRequestId == null)
				cb_getRequestId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestId);
			return cb_getRequestId;
		}

		static IntPtr n_GetRequestId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.RequestId;
			// Produces a new local reference to the wrapper's Java object, or a zero handle when
			// the property is null.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_Handler ()
		{
			if (cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ == null)
				cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_);
			return cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_;
		}

		static void n_SetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Looks up or creates the managed wrapper for the Java argument. A null Java reference
			// becomes null.
			Com.Amazon.Device.Simplesignin.Model.RequestId? p0 = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.RequestId> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestId = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_setRequestId_Lcom_amazon_device_simplesignin_model_RequestId_;
		public unsafe virtual global::Com.Amazon.Device.Simplesignin.Model.RequestId? RequestId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='getRequestId' and count(parameter)=0]"
			[Register ("getRequestId", "()Lcom/amazon/device/simplesignin/model/RequestId;", "GetGetRequestIdHandler")]
			get {
				const string __id = "getRequestId.()Lcom/amazon/device/simplesignin/model/RequestId;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Returns the existing wrapper for the Java object or creates one, then
					// releases the returned local reference.
					return global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.RequestId> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='setRequestId' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.RequestId']]"
			[Register ("setRequestId", "(Lcom/amazon/device/simplesignin/model/RequestId;)V", "GetSetRequestId_Lcom_amazon_device_simplesignin_model_RequestId_Handler")]
			set {
				const string __id = "setRequestId.(Lcom/amazon/device/simplesignin/model/RequestId;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Passes the wrapper's own handle directly rather than a new local reference.
					// That is why the finally block only calls KeepAlive and deletes nothing; null
					// becomes a Java null.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Without this, value could be collected before the call returns, invalidating
					// the handle just passed.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getRequestStatus;
#pragma warning disable 0169
		static Delegate GetGetRequestStatusHandler ()
		{
			if (cb_getRequestStatus == null)
				cb_getRequestStatus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestStatus);
			return cb_getRequestStatus;
		}

		static IntPtr n_GetRequestStatus (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.RequestStatus;
			// Same pattern as RequestId: null maps to a zero handle, and otherwise a new local
			// reference to the status object is returned.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_Handler ()
		{
			if (cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ == null)
				cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_);
			return cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_;
		}

		static void n_SetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The status argument is wrapped without taking ownership, and a Java null arrives as
			// managed null.
			Com.Amazon.Device.Simplesignin.Model.RequestStatus? p0 = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.RequestStatus> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestStatus = p0;
		}
#pragma warning restore 0169

		static Delegate? cb_setRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_;
		public unsafe virtual global::Com.Amazon.Device.Simplesignin.Model.RequestStatus? RequestStatus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='getRequestStatus' and count(parameter)=0]"
			[Register ("getRequestStatus", "()Lcom/amazon/device/simplesignin/model/RequestStatus;", "GetGetRequestStatusHandler")]
			get {
				const string __id = "getRequestStatus.()Lcom/amazon/device/simplesignin/model/RequestStatus;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Reuses or creates the RequestStatus wrapper and releases the local reference
					// from the Java call.
					return global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.RequestStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='setRequestStatus' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.RequestStatus']]"
			[Register ("setRequestStatus", "(Lcom/amazon/device/simplesignin/model/RequestStatus;)V", "GetSetRequestStatus_Lcom_amazon_device_simplesignin_model_RequestStatus_Handler")]
			set {
				const string __id = "setRequestStatus.(Lcom/amazon/device/simplesignin/model/RequestStatus;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Hands over the existing handle, so the finally block only needs to keep
					// value alive.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to canEqual that reach a managed override.
		/// </summary>
		static Delegate? cb_canEqual_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetCanEqual_Ljava_lang_Object_Handler ()
		{
			if (cb_canEqual_Ljava_lang_Object_ == null)
				cb_canEqual_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_CanEqual_Ljava_lang_Object_);
			return cb_canEqual_Ljava_lang_Object_;
		}

		/// <summary>
		/// Converts the Java argument to a managed object, calls the virtual CanEqual, and returns
		/// its boolean to the JNI caller unchanged.
		/// </summary>
		static bool n_CanEqual_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Amazon.Device.Simplesignin.Model.Response.GetUserAndLinksResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Any Java object may arrive here, so it is wrapped as a plain Java.Lang.Object; null
			// stays null.
			global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CanEqual (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model.response']/class[@name='GetUserAndLinksResponse']/method[@name='canEqual' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("canEqual", "(Ljava/lang/Object;)Z", "GetCanEqual_Ljava_lang_Object_Handler")]
		protected virtual unsafe bool CanEqual (global::Java.Lang.Object? p0)
		{
			// The JNI signature takes a java.lang.Object and returns a boolean (Z).
			const string __id = "canEqual.(Ljava/lang/Object;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				// The boolean result from the Java method is returned as is; no reference needs
				// releasing.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps p0 alive until the Java call returns, because only its raw handle was
				// passed.
				GC.KeepAlive (p0);
			}
		}

	}
}
