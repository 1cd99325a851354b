/*
 * Wraps the Java enum of simple sign-in events as a sealed C# class whose members all forward
 * through JNI to that Java class. One static JniPeerMembers instance resolves the class and is
 * shared by the constant getters, ValueOf and Values, so none of them needs setup first. C# code
 * never builds instances itself; each SSIEvent wraps a Java object returned by one of those calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='SSIEvent']"
	[Register ("com/amazon/device/simplesignin/model/SSIEvent", DoNotGenerateAcw=true)]
	public sealed partial class SSIEvent : global::Java.Lang.Enum {
		/// <summary>
		/// The JNI class name here must match the Java enum exactly, because every
		/// name-and-signature string below is resolved against the class this table finds.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/SSIEvent", typeof (SSIEvent));

		/// <summary>
		/// Gives other binding code the raw jclass handle, read from the same cached peer type that
		/// ThresholdClass uses.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared member table to the inherited Java.Lang.Object code, so its lookups run
		/// against this enum's class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and
		/// managed type this binding stands for.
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
		/// Internal, so only binding code wraps Java references; transfer tells whether the wrapper
		/// takes over the reference or leaves it with the caller.
		/// </summary>
		internal SSIEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='SSIEvent']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/SSIEvent;", "")]
		public static unsafe global::Com.Amazon.Device.Simplesignin.Model.SSIEvent ValueOf (string p0)
		{
			// Makes a JNI local reference to a Java copy of the name, which must be freed once the
			// call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Calls the static Java valueOf; under Java enum rules a name matching no
				// constant, such as "LOGIN_SUCCES", throws on the Java side instead of giving back
				// null.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/amazon/device/simplesignin/model/SSIEvent;", __args);
				// TransferLocalRef gives the returned local reference to the wrapper, so the
				// caller does not delete it.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.SSIEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even if valueOf throws, so repeated failed lookups don't exhaust the
				// thread's local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='SSIEvent']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/amazon/device/simplesignin/model/SSIEvent;", "")]
		public static unsafe global::Com.Amazon.Device.Simplesignin.Model.SSIEvent[] Values ()
		{
			try {
				// Java's values() builds a fresh array in declaration order on every call, so
				// editing the returned array changes nothing for later callers.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/amazon/device/simplesignin/model/SSIEvent;", null);
				// GetArray wraps each element as SSIEvent and takes ownership of the array's local
				// reference.
				return (global::Com.Amazon.Device.Simplesignin.Model.SSIEvent[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amazon.Device.Simplesignin.Model.SSIEvent));
			} finally {
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='SSIEvent']/field[@name='LOGIN_FAILURE']"
		[Register ("LOGIN_FAILURE")]
		public static global::Com.Amazon.Device.Simplesignin.Model.SSIEvent LoginFailure {
			get {
				// Reads the Java static field again on every access; nothing is cached on the C#
				// side.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.SSIEvent> (_members.StaticFields.GetObjectValue ("LOGIN_FAILURE.Lcom/amazon/device/simplesignin/model/SSIEvent;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='SSIEvent']/field[@name='LOGIN_SUCCESS']"
		[Register ("LOGIN_SUCCESS")]
		public static global::Com.Amazon.Device.Simplesignin.Model.SSIEvent LoginSuccess {
			get {
				// Same pattern as LoginFailure, with only the field name differing.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.SSIEvent> (_members.StaticFields.GetObjectValue ("LOGIN_SUCCESS.Lcom/amazon/device/simplesignin/model/SSIEvent;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='SSIEvent']/field[@name='MANUAL_SIGNIN_SELECTED']"
		[Register ("MANUAL_SIGNIN_SELECTED")]
		public static global::Com.Amazon.Device.Simplesignin.Model.SSIEvent ManualSigninSelected {
			get {
				// The field string pairs the Java constant name with its type signature, and both
				// must match the Java class.
				return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.SSIEvent> (_members.StaticFields.GetObjectValue ("MANUAL_SIGNIN_SELECTED.Lcom/amazon/device/simplesignin/model/SSIEvent;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
