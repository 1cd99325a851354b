/*
 * Wraps the Java enum of simple sign-in request outcomes as a sealed C# class whose members all
 * forward through JNI. A single static JniPeerMembers table resolves the Java class and is shared
 * by the nine constant getters, ValueOf and Values. Each call crosses into Java, converts its
 * arguments, and wraps the Java object that comes back, taking over its local reference. C# code
 * cannot create new values, because the only constructor is internal and merely wraps an existing
 * Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']"
	[Register ("com/amazon/device/simplesignin/model/RequestStatus", DoNotGenerateAcw=true)]
	public sealed partial class RequestStatus : global::Java.Lang.Enum {
		/// <summary>
		/// Binds this wrapper to the Java enum class; the name must match exactly, since every
		/// static lookup below is resolved against the class found through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/RequestStatus", typeof (RequestStatus));

		/// <summary>
		/// Exposes the raw jclass handle to other binding code; it reads the same cached peer type
		/// as ThresholdClass, so the two always agree.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared member table so inherited Java.Lang.Object code resolves members
		/// against this enum rather than a base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class this binding maps, letting the Java.Lang.Object base tell this
		/// exact type apart from managed subclasses.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass; the two must name the same pair of types.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used only when wrapping a reference obtained from Java; the transfer value decides
		/// whether this wrapper now owns and later frees that reference.
		/// </summary>
		internal RequestStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/RequestStatus;", "")]
		public static unsafe global::Com.Amazon.Device.Simplesignin.Model.RequestStatus ValueOf (string p0)
		{
			// Creates a Java string as a JNI local reference; it belongs to this method and is
			// deleted in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The try ensures the string reference is released even when the Java call fails.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// JNI takes arguments as an array of values; here the array holds the single
				// string handle.
				__args [0] = new JniArgumentValue (native_p0);
				// Calls the static Java valueOf, which matches names exactly and case-sensitively,
				// so "SUCCESSFUL" works but "Successful" throws on the Java side.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/RequestStatus;", __args);
				// Wraps the returned Java constant and takes over its local reference, so the
				// caller has nothing to free.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Without this delete, each call would leave one local reference behind, which
				// matters in loops on a thread that stays attached to Java.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/amazon/device/simplesignin/model/RequestStatus;", "")]
		public static unsafe global::Com.Amazon.Device.Simplesignin.Model.RequestStatus[] Values ()
		{
			// No argument needs cleanup, so the finally block has nothing to do.
			try {
				// Java's values() returns a newly built array in declaration order on each call.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/amazon/device/simplesignin/model/RequestStatus;", null);
				// GetArray copies the Java array into a managed array of wrappers and releases the
				// Java array reference through TransferLocalRef.
				return (global::Com.Amazon.Device.Simplesignin.Model.RequestStatus[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amazon.Device.Simplesignin.Model.RequestStatus));
			} finally {
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='DUPLICATE_REQUEST']"
		[Register ("DUPLICATE_REQUEST")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus DuplicateRequest {
			// Each read fetches the static field from Java again and wraps it, so hot paths may
			// want to keep the result in a local.
			get {
				// The field string joins the constant's name to its JNI type signature; both parts
				// must match the Java declaration.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("DUPLICATE_REQUEST.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='FAILURE']"
		[Register ("FAILURE")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus Failure {
			// Same pattern as DuplicateRequest; a separate outcome from RetryableFailure further
			// down.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("FAILURE.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='FEATURE_TURNED_OFF']"
		[Register ("FEATURE_TURNED_OFF")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus FeatureTurnedOff {
			// Fetched the same way as the other constants, by name and signature on each read.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("FEATURE_TURNED_OFF.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='INVALID_LINK_SIGNING_KEY']"
		[Register ("INVALID_LINK_SIGNING_KEY")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus InvalidLinkSigningKey {
			// The getter for INVALID_LINK_SIGNING_KEY and the one for
			// INVALID_LINK_SIGNING_KEY_ENCRYPTION below read different Java fields, even though
			// the names share a prefix.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("INVALID_LINK_SIGNING_KEY.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='INVALID_LINK_SIGNING_KEY_ENCRYPTION']"
		[Register ("INVALID_LINK_SIGNING_KEY_ENCRYPTION")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus InvalidLinkSigningKeyEncryption {
			// This field string is the longest here, and a single wrong character only shows up
			// when this getter runs.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("INVALID_LINK_SIGNING_KEY_ENCRYPTION.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='NOT_AVAILABLE']"
		[Register ("NOT_AVAILABLE")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus NotAvailable {
			// Reads NOT_AVAILABLE; it is distinct from NOT_SUPPORTED just below, and each maps to
			// its own Java field.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("NOT_AVAILABLE.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='NOT_SUPPORTED']"
		[Register ("NOT_SUPPORTED")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus NotSupported {
			// Wraps the returned reference with TransferLocalRef, as every constant getter in this
			// class does.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("NOT_SUPPORTED.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='RETRYABLE_FAILURE']"
		[Register ("RETRYABLE_FAILURE")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus RetryableFailure {
			// A separate constant from Failure, so callers that branch on outcomes must handle
			// both.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("RETRYABLE_FAILURE.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestStatus']/field[@name='SUCCESSFUL']"
		[Register ("SUCCESSFUL")]
		public static global::Com.Amazon.Device.Simplesignin.Model.RequestStatus Successful {
			// The last constant getter; like the others, it returns a new wrapper over the Java
			// field's current value.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.RequestStatus> (_members.StaticFields.GetObjectValue ("SUCCESSFUL.Lcom/amazon/device/simplesignin/model/RequestStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
