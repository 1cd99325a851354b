/*
 * Wraps the Java MediaPlayerInfo class. The static _members holds the Java class name and this
 * managed type. class_ref, JniPeerMembers, ThresholdClass and ThresholdType all derive from
 * _members, so they agree on one class. Outside code cannot call new on the protected handle
 * constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Media.Service
{
	/// <summary>
	/// Metadata of the media a CustomMediaPlayer is playing.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/service/MediaPlayerInfo", DoNotGenerateAcw=true)]
	public class MediaPlayerInfo : global::Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/media/service/MediaPlayerInfo", typeof (MediaPlayerInfo));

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
		/// The transfer argument decides whether this wrapper takes over javaReference or makes its
		/// own reference to it.
		/// </summary>
		protected MediaPlayerInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
