/*
 * Exposes a Java enum to .NET through JNI: each constant property reads the matching static field
 * of the Java class and wraps the returned reference, while ValueOf and Values call the Java
 * static methods of the same names. All lookups go through the single static _members table, which
 * is bound to the Java class name and to this managed type. Instances come only from Java
 * references, wrapped through the handle constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']"
	[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/FailureReason", DoNotGenerateAcw=true)]
	public sealed class FailureReason : global::Java.Lang.Enum {

		/// <summary>
		/// <para>Returned if the request body or parameters are incorrect </para>
		/// </summary>
		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/field[@name='BAD_REQUEST']"
		[Register ("BAD_REQUEST")]
		public static global::Com.Amazon.Device.Simplesignin.Model.FailureReason BadRequest {
			get {
				// The lookup key is the field name, a dot, then the JNI type descriptor of the
				// field. The field is read again on every get, and TransferLocalRef hands the
				// returned local reference to the wrapper, so the binding releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (_members.StaticFields.GetObjectValue ("BAD_REQUEST.Lcom/amazon/device/simplesignin/model/FailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/field[@name='FORBIDDEN']"
		[Register ("FORBIDDEN")]
		public static global::Com.Amazon.Device.Simplesignin.Model.FailureReason Forbidden {
			get {
				// This follows the same pattern as BadRequest. A typo in the field name or
				// descriptor would only show up at run time, when the getter is first called.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (_members.StaticFields.GetObjectValue ("FORBIDDEN.Lcom/amazon/device/simplesignin/model/FailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// <para>Returned if the service has encountered an unexpected error </para>
		/// </summary>
		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/field[@name='INTERNAL_SERVER_ERROR']"
		[Register ("INTERNAL_SERVER_ERROR")]
		public static global::Com.Amazon.Device.Simplesignin.Model.FailureReason InternalServerError {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (_members.StaticFields.GetObjectValue ("INTERNAL_SERVER_ERROR.Lcom/amazon/device/simplesignin/model/FailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// <para>Returned if the resource path is not found </para>
		/// </summary>
		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/field[@name='NOT_FOUND']"
		[Register ("NOT_FOUND")]
		public static global::Com.Amazon.Device.Simplesignin.Model.FailureReason NotFound {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (_members.StaticFields.GetObjectValue ("NOT_FOUND.Lcom/amazon/device/simplesignin/model/FailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// <para>Returned if the auth credentials are invalid </para>
		/// </summary>
		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/field[@name='UNAUTHORIZED']"
		[Register ("UNAUTHORIZED")]
		public static global::Com.Amazon.Device.Simplesignin.Model.FailureReason Unauthorized {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (_members.StaticFields.GetObjectValue ("UNAUTHORIZED.Lcom/amazon/device/simplesignin/model/FailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This is the raw JNI handle of the Java class, for binding code in the assembly that
		/// needs the class reference. It is the same handle that ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/FailureReason;", "")]
		public static unsafe global::Com.Amazon.Device.Simplesignin.Model.FailureReason ValueOf (string p0)
		{
			// The managed string is copied into a new Java string whose local reference this
			// method owns, so the finally block must free it whatever happens.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// One argument slot on the stack is enough for the one-parameter valueOf
				// signature, and the stackalloc is why the method is marked unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// This calls the static Java valueOf. Under Java enum rules the name must match a
				// constant exactly, so "bad_request" in lower case makes Java throw instead of
				// returning BadRequest.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/FailureReason;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleting the argument reference in finally, rather than after the return, keeps
				// local references from piling up when the call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/enum-class[@name='FailureReason']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/amazon/device/simplesignin/model/FailureReason;", "")]
		public static unsafe global::Com.Amazon.Device.Simplesignin.Model.FailureReason[] Values ()
		{
			// Null is passed for the arguments because values() takes none.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/amazon/device/simplesignin/model/FailureReason;", null);
			// JNIEnv.GetArray turns the returned Java array into a managed FailureReason array and
			// takes ownership of the local reference.
			return (global::Com.Amazon.Device.Simplesignin.Model.FailureReason[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amazon.Device.Simplesignin.Model.FailureReason));
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java reference, and transfer says how the
		/// wrapper treats the handle it is given.
		/// </summary>
		internal FailureReason (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// This holds the Java class and its member IDs, keyed by the name and descriptor strings
		/// used above. It is created once, when the type is first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/FailureReason", typeof (FailureReason));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// This lets the base Java.Lang.Object resolve members against this class rather than
			// the parent Enum.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, this tells the base binding which Java class this
			// wrapper stands for, so the base class can tell whether a call targets this exact
			// type.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// This is the managed side of the same pairing, taken from the member table so both
			// thresholds always agree.
			get { return _members.ManagedPeerType; }
		}
	}
}
