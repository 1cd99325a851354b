/*
 * Exposes a Java class to managed code as a peer that can be constructed and that carries string
 * constants for metadata keys: description, no-replay, type, tracks, and each track's kind, label,
 * source and source language. All peer properties read the shared static _members table, which
 * finds the Java class by its JNI name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Provider {
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/provider/FireTVBuiltInReceiverMetadata", DoNotGenerateAcw=true)]
	public class FireTVBuiltInReceiverMetadata : global::Java.Lang.Object {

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

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer tells whether this peer
		/// takes over the passed reference.
		/// </summary>
		protected FireTVBuiltInReceiverMetadata (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe FireTVBuiltInReceiverMetadata () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this peer is already bound to a Java object, so a second
			// Java instance is not created.
			if (Handle != IntPtr.Zero)
				return;
			
			const string __id = "()V";
			// StartCreateInstance is given the runtime type of this, so a managed subclass gets
			// its own Java counterpart; SetHandle must come between Start and Finish so the peer
			// owns the local reference before construction completes.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Static and shared by every member here; class_ref and ThresholdClass both resolve
		/// through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperplay/fling/provider/FireTVBuiltInReceiverMetadata", typeof (FireTVBuiltInReceiverMetadata));
		
		// The following are fields from: com.amazon.whisperplay.fling.provider.FireTVBuiltInReceiverMetadata

		[global::Android.Runtime.Register ("KEY_DESCRIPTION")]
		public const string KeyDescription = "description";
		
		/// <summary>
		/// Each Register attribute ties a constant to the Java field of that name, while the C#
		/// value is a compile-time constant read without any JNI lookup.
		/// </summary>
		[global::Android.Runtime.Register ("KEY_NO_REPLAY")]
		public const string KeyNoReplay = "noreplay";
		
		[global::Android.Runtime.Register ("KEY_TRACKS")]
		public const string KeyTracks = "tracks";
		
		[global::Android.Runtime.Register ("KEY_TRACK_KIND")]
		public const string KeyTrackKind = "kind";
		
		[global::Android.Runtime.Register ("KEY_TRACK_LABEL")]
		public const string KeyTrackLabel = "label";
		
		[global::Android.Runtime.Register ("KEY_TRACK_SOURCE")]
		public const string KeyTrackSource = "src";
		
		[global::Android.Runtime.Register ("KEY_TRACK_SOURCE_LANGUAGE")]
		public const string KeyTrackSourceLanguage = "srclang";
		
		[global::Android.Runtime.Register ("KEY_TYPE")]
		public const string KeyType = "type";

	}
}
