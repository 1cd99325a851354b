/*
 * Wraps a Java PlayerDeviceImpl object for managed code. Every peer property reads the one static
 * _members, which pairs the Java class name with this managed type, so all instances share one
 * class handle. The only constructor is protected, so outside code cannot call new; instances wrap
 * Java references under the ownership passed in.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Media.Controller.Impl
{
	/// <summary>
	/// A discovered player device, as held in WhisperplayControllerAdaptor.ListenerMap.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/impl/PlayerDeviceImpl", DoNotGenerateAcw=true)]
	public class PlayerDeviceImpl : global::Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/media/controller/impl/PlayerDeviceImpl", typeof (PlayerDeviceImpl));

		internal static IntPtr class_ref {
			// Resolves the Java class through _members on each read; nothing is cached in this
			// class.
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

		protected PlayerDeviceImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
