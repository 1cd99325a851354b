/*
 * Wraps the Java MediaPlayerStatus class. The static _members maps its Java class name to this
 * managed type, and the class handle, peer members and threshold type all come from it. Because
 * the only constructor takes a handle and is protected, instances exist only around existing Java
 * objects.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Media.Service
{
	/// <summary>
	/// Playback state reported by a CustomMediaPlayer and its status listeners.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/service/MediaPlayerStatus", DoNotGenerateAcw=true)]
	public class MediaPlayerStatus : global::Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/media/service/MediaPlayerStatus", typeof (MediaPlayerStatus));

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
		/// Subclasses must pass the handle and ownership through to Java.Lang.Object.
		/// </summary>
		protected MediaPlayerStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
