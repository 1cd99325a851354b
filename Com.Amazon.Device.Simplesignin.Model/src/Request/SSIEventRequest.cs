/*
 * Wraps a Java SSIEventRequest object that is built from an SSIEvent, with or without a
 * FailureReason, and afterwards only read. Both constructors put their arguments into a stack
 * array of JNI values, create the Java instance through the shared _members table, and bind it to
 * this wrapper. The three properties are getters only, each calling its Java getter by name and
 * signature. The n_ callbacks let Java read the same values through the managed properties, so a
 * managed override is what Java sees.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Device.Simplesignin.Model.Request {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model.request']/class[@name='SSIEventRequest']"
	[global::Android.Runtime.Register ("com/amazon/device/simplesignin/model/request/SSIEventRequest", DoNotGenerateAcw=true)]
	public partial class SSIEventRequest : global::Java.Lang.Object {

		/// <summary>
		/// Returns the JNI class handle from _members, the same value ThresholdClass gives.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base class this type's member table, so its invocation helpers resolve methods
		/// on the SSIEventRequest Java class.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes that
		/// reference over.
		/// </summary>
		protected SSIEventRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared by all instances; the constructor signatures and the __id strings are looked up
		/// in it, so each must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/request/SSIEventRequest", typeof (SSIEventRequest));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model.request']/class[@name='SSIEventRequest']/constructor[@name='SSIEventRequest' and count(parameter)=1 and parameter[1][@type='com.amazon.device.simplesignin.model.SSIEvent']]"
		[Register (".ctor", "(Lcom/amazon/device/simplesignin/model/SSIEvent;)V", "")]
		public unsafe SSIEventRequest (global::Com.Amazon.Device.Simplesignin.Model.SSIEvent? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already bound, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null event is sent as a zero handle; otherwise the wrapper's own handle is
				// passed and no new reference is made.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JniObjectReference o;
				
							// The signature string picks the one-argument Java constructor and has
							// to agree with the one-slot argument array.
							o = _members.InstanceMethods.StartCreateInstance ("(Lcom/amazon/device/simplesignin/model/SSIEvent;)V", GetType (), __args);
						

				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);

				_members.InstanceMethods.FinishCreateInstance ("(Lcom/amazon/device/simplesignin/model/SSIEvent;)V", this, __args);
			} finally {
				// Keeps the event wrapper reachable until the Java constructor has returned, so
				// its handle stays valid during the call.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model.request']/class[@name='SSIEventRequest']/constructor[@name='SSIEventRequest' and count(parameter)=2 and parameter[1][@type='com.amazon.device.simplesignin.model.SSIEvent'] and parameter[2][@type='com.amazon.device.simplesignin.model.FailureReason']]"
		[Register (".ctor", "(Lcom/amazon/device/simplesignin/model/SSIEvent;Lcom/amazon/device/simplesignin/model/FailureReason;)V", "")]
		public unsafe SSIEventRequest (global::Com.Amazon.Device.Simplesignin.Model.SSIEvent? p0, global::Com.Amazon.Device.Simplesignin.Model.FailureReason? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots in the order of the JNI signature, event first and failure reason
				// second; swapping them would hand Java an argument of the wrong type.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				JniObjectReference o;
				
							o = _members.InstanceMethods.StartCreateInstance ("(Lcom/amazon/device/simplesignin/model/SSIEvent;Lcom/amazon/device/simplesignin/model/FailureReason;)V", GetType (), __args);
						

				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);

				_members.InstanceMethods.FinishCreateInstance ("(Lcom/amazon/device/simplesignin/model/SSIEvent;Lcom/amazon/device/simplesignin/model/FailureReason;)V", this, __args);
			} finally {
				// Both argument wrappers stay reachable until the Java constructor has returned.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Read-only and declared nullable: a Java null comes back as null, and TransferLocalRef
		/// releases the returned reference after the copy.
		/// </summary>
		public virtual unsafe string? EpochTimestamp {
			[Register ("getEpochTimestamp", "()Ljava/lang/String;", "GetGetEpochTimestampHandler")]
			get {
				const string __id = "getEpochTimestamp.()Ljava/lang/String;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getEpochTimestamp, created on the first handler request and reused
		/// after that.
		/// </summary>
		static Delegate cb_getEpochTimestamp;
#pragma warning disable 0169
		static Delegate GetGetEpochTimestampHandler ()
		{
			if (cb_getEpochTimestamp == null)
				cb_getEpochTimestamp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEpochTimestamp);
			return cb_getEpochTimestamp;
		}

		/// <summary>
		/// Java-to-managed entry: reads the managed property and returns it to Java as a new
		/// jstring.
		/// </summary>
		static IntPtr n_GetEpochTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.SSIEventRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.SSIEventRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.String __ret = __this.EpochTimestamp;
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only; GetObject finds or creates a managed SSIEvent wrapper for the returned
		/// reference and takes over that local reference.
		/// </summary>
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.SSIEvent Event {
			[Register ("getEvent", "()Lcom/amazon/device/simplesignin/model/SSIEvent;", "GetGetEventHandler")]
			get {
				const string __id = "getEvent.()Lcom/amazon/device/simplesignin/model/SSIEvent;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.SSIEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getEvent, filled lazily.
		/// </summary>
		static Delegate cb_getEvent;
#pragma warning disable 0169
		static Delegate GetGetEventHandler ()
		{
			if (cb_getEvent == null)
				cb_getEvent = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEvent);
			return cb_getEvent;
		}

		static IntPtr n_GetEvent (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.SSIEventRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.SSIEventRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Amazon.Device.Simplesignin.Model.SSIEvent __ret = __this.Event;
			// ToLocalJniHandle gives Java a new local reference to the event's Java peer.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read the same way as Event; the one-argument constructor passes no FailureReason, so
		/// what this returns for such an instance is decided by the Java class.
		/// </summary>
		public virtual unsafe global::Com.Amazon.Device.Simplesignin.Model.FailureReason FailureReason {
			[Register ("getFailureReason", "()Lcom/amazon/device/simplesignin/model/FailureReason;", "GetGetFailureReasonHandler")]
			get {
				const string __id = "getFailureReason.()Lcom/amazon/device/simplesignin/model/FailureReason;";

				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.FailureReason> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate cb_getFailureReason;
#pragma warning disable 0169
		static Delegate GetGetFailureReasonHandler ()
		{
			if (cb_getFailureReason == null)
				cb_getFailureReason = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFailureReason);
			return cb_getFailureReason;
		}

		static IntPtr n_GetFailureReason (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amazon.Device.Simplesignin.Model.Request.SSIEventRequest __this = global::Java.Lang.Object.GetObject<global::Com.Amazon.Device.Simplesignin.Model.Request.SSIEventRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Amazon.Device.Simplesignin.Model.FailureReason __ret = __this.FailureReason;
			// Returns a new local reference to the failure reason's Java peer for the Java caller.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169
	}
}
