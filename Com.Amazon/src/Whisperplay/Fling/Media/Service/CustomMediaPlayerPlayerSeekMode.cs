/*
 * Wraps the Java nested enum PlayerSeekMode. The static _members ties its Java name, where '$'
 * marks a nested class, to this managed type. The class handle and the threshold members all read
 * _members. The class is sealed, so no managed subclass can change how the values map.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Media.Service
{
	/// <summary>
	/// The Java enum CustomMediaPlayer.PlayerSeekMode, taken by ICustomMediaPlayer.Seek and IRemoteMediaPlayer.Seek.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/service/CustomMediaPlayer$PlayerSeekMode", DoNotGenerateAcw=true)]
	public sealed class CustomMediaPlayerPlayerSeekMode : global::Java.Lang.Enum
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/media/service/CustomMediaPlayer$PlayerSeekMode", typeof (CustomMediaPlayerPlayerSeekMode));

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
		/// The constructor is internal, so code outside this assembly never creates a seek mode; a
		/// value arrives as a Java reference with the ownership given.
		/// </summary>
		internal CustomMediaPlayerPlayerSeekMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
