/*
 * Exposes a Java class with a no-argument constructor and two static calls, Initialize and
 * Teardown, to managed code. Initialize hands a Context and a discovery listener to Java as raw
 * handles, and Teardown takes no arguments. Both static calls go through the static _members
 * table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Install.Impl {
	[global::Android.Runtime.Register ("com/amazon/whisperplay/install/impl/WhisperPlayInstallServiceAdaptor", DoNotGenerateAcw=true)]
	public class WhisperPlayInstallServiceAdaptor : global::Java.Lang.Object {

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected WhisperPlayInstallServiceAdaptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe WhisperPlayInstallServiceAdaptor () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this peer is already bound, so no second Java object is
			// made.
			if (Handle != IntPtr.Zero)
				return;
			
			const string __id = "()V";
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		[Register ("initialize", "(Landroid/content/Context;Lcom/amazon/whisperplay/install/InstallDiscoveryController$IInstallDiscoveryListener;)V", "")]
		public static unsafe void Initialize (global::Android.Content.Context context, global::Com.Amazon.Whisperplay.Install.InstallDiscoveryController.IInstallDiscoveryListener listener)
		{
			const string __id = "initialize.(Landroid/content/Context;Lcom/amazon/whisperplay/install/InstallDiscoveryController$IInstallDiscoveryListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument becomes a Java null; otherwise the existing peer's handle is
				// passed as is, without creating a new reference.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// KeepAlive keeps the context and listener peers from being collected or finalized
				// while Java still uses their raw handles during the call.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (listener);
			}
		}

		[Register ("teardown", "()V", "")]
		public static unsafe void Teardown ()
		{
			const string __id = "teardown.()V";
			
			_members.StaticMethods.InvokeVoidMethod (__id, null);
		}

		/// <summary>
		/// Shared static table that resolves the constructor and both static methods.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/install/impl/WhisperPlayInstallServiceAdaptor", typeof (WhisperPlayInstallServiceAdaptor));
	}
}
