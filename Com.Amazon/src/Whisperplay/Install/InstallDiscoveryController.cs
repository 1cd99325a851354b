/*
 * Wraps the Java InstallDiscoveryController class and its nested listener interface. The class
 * resolves its handle and peer members from the static _members. The listener is registered under
 * its Java name together with an invoker type, through which Java listener objects reaching
 * managed code get wrapped. It extends IJavaObject, so a managed implementer must also be a Java
 * object, such as a Java.Lang.Object subclass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Install
{
	/// <summary>
	/// Searches for remote install services; WhisperPlayInstallServiceAdaptor.Initialize takes its listener.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/install/InstallDiscoveryController", DoNotGenerateAcw=true)]
	public class InstallDiscoveryController : global::Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/install/InstallDiscoveryController", typeof (InstallDiscoveryController));

		internal static IntPtr class_ref {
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

		/// <summary>
		/// Protected, so a controller comes only from a Java reference with the ownership given.
		/// </summary>
		protected InstallDiscoveryController (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Receives the results of install-service discovery.
		/// </summary>
		[global::Android.Runtime.Register ("com/amazon/whisperplay/install/InstallDiscoveryController$IInstallDiscoveryListener", "", "Com.Amazon.Whisperplay.Install.InstallDiscoveryController/IInstallDiscoveryListenerInvoker")]
		public interface IInstallDiscoveryListener : IJavaObject, IDisposable
		{
		}
	}
}
