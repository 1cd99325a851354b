/*
 * Wraps a Java class in a managed peer so managed code can create and use instances of it through
 * JNI. One static member table, built from the Java class path and this managed type, supplies the
 * class handle, the threshold overrides and the creation calls the constructor uses.
 */
using System;
using Android.Runtime;

namespace Com.Amazon.Whisperplay.Fling.Media.Controller.Impl {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperplay.fling.media.controller.impl']/class[@name='AmazonFlingVersion']"
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/impl/AmazonFlingVersion", DoNotGenerateAcw=true)]
	public class AmazonFlingVersion : global::Java.Lang.Object {

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		/// <summary>
		/// Wraps an existing Java object; transfer says how this peer treats the passed reference.
		/// </summary>
		protected AmazonFlingVersion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Every handle property and the constructor read this table, so it must exist before any
		/// of them run.
		/// </summary>
		internal static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/media/controller/impl/AmazonFlingVersion", typeof (AmazonFlingVersion));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.whisperplay.fling.media.controller.impl']/class[@name='AmazonFlingVersion']/field[@name='VERSION']"
		[Register ("VERSION")]
		protected const string Version = (string) "1.3.5";

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.whisperplay.fling.media.controller.impl']/class[@name='AmazonFlingVersion']/constructor[@name='AmazonFlingVersion' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AmazonFlingVersion () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound, so no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			// Creation takes two steps: start an instance for the no-argument signature and this
			// runtime type, adopt its local reference, then finish.
			var __peerReference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (__peerReference.Handle, JniHandleOwnership.TransferLocalRef);

			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
