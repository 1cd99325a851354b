using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperlink.Service.Fling.Media {
    /// <summary>
    /// A collection of constants required to configure and use the native media player included with <c>AmazonFlingSDK</c>.
    /// </summary>
    [global::Android.Runtime.Register ("com/amazon/whisperlink/service/fling/media/SimplePlayerConstants", DoNotGenerateAcw=true)]
    public class SimplePlayerConstants : global::Java.Lang.Object {
        /// <summary>
        /// The service identifier of the native media player.
        /// </summary>
        [Register("THIN_MEDIA_SERVICE_IDENTIFIER")]
        public const string ThinMediaServiceIdentifier = "amzn.thin.pl";
        /// <summary>
        /// A user-friendly identification string that is published during Discovery so control points can identify it by name.
        /// </summary>
        [Register("THIN_MEDIA_FRIENDLY_IDENTIFIER")]
        public const string ThinMediaFriendlyIdentifier = "AmazonSimpleMediaPlayer";
        /// <summary>
        /// The default interval between position updates, in milliseconds.
        /// </summary>
        [Register("DEFAULT_POSITION_UPDATE_INTERVAL_MS")]
        public const long DefaultPositionUpdateIntervalMs = 3000;

        /// <summary>
        /// Peer members bind this type to the Java class by its JNI name. Renaming either side
        /// breaks every field and constructor lookup that goes through _members.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayerConstants", typeof (SimplePlayerConstants));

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
		/// This constructor is used when the runtime wraps an existing Java instance. The transfer
		/// argument decides whether this wrapper takes ownership of the incoming reference.
		/// </summary>
		protected SimplePlayerConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SimplePlayerConstants () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A derived managed type may already have created and attached the Java peer, so this
			// guard keeps a second Java object from being created.
			if (Handle != IntPtr.Zero)
				return;

			// These three calls must run in this order: start the creation, attach the handle,
			// then finish. FinishCreateInstance runs the Java "()V" constructor on the object
			// whose handle is already set.
			var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__id.Handle,  JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
    }
}
