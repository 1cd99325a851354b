/*
 * Declares the service-side contract that a local media player implements so the SDK can operate
 * it. It carries the same operations as IRemoteMediaPlayer except Name and UniqueIdentifier, but
 * every call is synchronous and returns plain values such as long, bool, double, MediaPlayerInfo
 * and MediaPlayerStatus. State changes reach callers through ICustomMediaPlayerStatusListener
 * objects passed to AddStatusListener, and the player keeps and notifies that list itself. Each
 * Register connector names a handler on ICustomMediaPlayerInvoker, which lets Java call into a
 * managed class implementing this interface.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Fling.Media.Service {
    /// <summary>
    /// A media player capable of being interfaced by <c>AmazonFlingSDK</c> and presented to media experience control points.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Media players manage individual media content and can be interacted with via media experience control points.
    /// </para>
    /// 
    /// <para>
    /// Transport commands supported by all media players include <c>Play(), Pause(), Volume, Seek(), SetPositionUpdateInterval(), Mute</c> and <c>Stop()</c>.
    /// Content setup is achieved by calling <c>SetMediaSource()</c>.
    /// Status listeners can be added or removed using <c>AddStatusListener()</c> and <c>RemoveStatusListener()</c>.
    /// Media players manage their own listener requirements and notification.
    /// </para>
    /// 
    /// <para>
    /// Metadata describing media content can be fetched with <c>MediaInfo</c>.
    /// </para>
    /// 
    /// <para>
    /// Transport commands can be sent to the media player using <c>SendCommand()</c>.
    /// </para>
    /// </remarks>
    [Register ("com/amazon/whisperplay/fling/media/service/CustomMediaPlayer", "", "Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker")]
    public interface ICustomMediaPlayer : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		/// <summary>
		/// Returns void, so an implementation must record the listener itself for later
		/// OnStatusChange calls.
		/// </summary>
		[Register ("addStatusListener", "(Lcom/amazon/whisperplay/fling/media/service/CustomMediaPlayer$StatusListener;)V", "GetAddStatusListener_Lcom_amazon_whisperplay_fling_media_service_CustomMediaPlayer_StatusListener_Handler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void AddStatusListener (global::Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerStatusListener p0);

		/// <summary>
		/// Bound to Java getDuration with signature ()J, so the value is a Java long.
		/// </summary>
		long Duration {
			[Register ("getDuration", "()J", "GetGetDurationHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Takes a java.lang.String and answers with a Java boolean (Z) directly.
		/// </summary>
		[Register ("isMimeTypeSupported", "(Ljava/lang/String;)Z", "GetIsMimeTypeSupported_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		bool IsMimeTypeSupported (string p0);

		/// <summary>
		/// One C# property backed by two Java methods: the getter binds isMute and the setter binds
		/// setMute.
		/// </summary>
		bool Mute {
			[Register ("isMute", "()Z", "GetIsMuteHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
			// Assigning Mute invokes Java setMute(Z); removing either accessor breaks that half of
			// the mapping.
			[Register ("setMute", "(Z)V", "GetSetMute_ZHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			set;
		}

		/// <summary>
		/// Returns a MediaPlayerInfo object directly rather than through a future.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Service.MediaPlayerInfo MediaInfo {
			[Register ("getMediaInfo", "()Lcom/amazon/whisperplay/fling/media/service/MediaPlayerInfo;", "GetGetMediaInfoHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Pause, Play and Stop return void; completion is not signalled by the return value.
		/// </summary>
		[Register ("pause", "()V", "GetPauseHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void Pause ();

		[Register ("play", "()V", "GetPlayHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void Play ();

		/// <summary>
		/// Bound to getPosition with signature ()J.
		/// </summary>
		long Position {
			[Register ("getPosition", "()J", "GetGetPositionHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Takes the same listener type as AddStatusListener, so the implementation removes from
		/// its own list.
		/// </summary>
		[Register ("removeStatusListener", "(Lcom/amazon/whisperplay/fling/media/service/CustomMediaPlayer$StatusListener;)V", "GetRemoveStatusListener_Lcom_amazon_whisperplay_fling_media_service_CustomMediaPlayer_StatusListener_Handler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void RemoveStatusListener (global::Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerStatusListener p0);

		/// <summary>
		/// Arguments are a PlayerSeekMode object and a Java long, matching IRemoteMediaPlayer.Seek
		/// without the future.
		/// </summary>
		[Register ("seek", "(Lcom/amazon/whisperplay/fling/media/service/CustomMediaPlayer$PlayerSeekMode;J)V", "GetSeek_Lcom_amazon_whisperplay_fling_media_service_CustomMediaPlayer_PlayerSeekMode_JHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void Seek (global::Com.Amazon.Whisperplay.Fling.Media.Service.CustomMediaPlayerPlayerSeekMode p0, long p1);

		[Register ("sendCommand", "(Ljava/lang/String;)V", "GetSendCommand_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void SendCommand (string p0);

		/// <summary>
		/// Two strings then two booleans, as in the JNI signature (String;String;ZZ)V.
		/// </summary>
		[Register ("setMediaSource", "(Ljava/lang/String;Ljava/lang/String;ZZ)V", "GetSetMediaSource_Ljava_lang_String_Ljava_lang_String_ZZHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void SetMediaSource (string p0, string p1, bool p2, bool p3);

		[Register ("setPlayerStyle", "(Ljava/lang/String;)V", "GetSetPlayerStyle_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void SetPlayerStyle (string p0);

		/// <summary>
		/// Takes a Java long and returns nothing.
		/// </summary>
		[Register ("setPositionUpdateInterval", "(J)V", "GetSetPositionUpdateInterval_JHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void SetPositionUpdateInterval (long p0);

		/// <summary>
		/// Returns a MediaPlayerStatus; the same type arrives in OnStatusChange notifications.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Service.MediaPlayerStatus Status {
			[Register ("getStatus", "()Lcom/amazon/whisperplay/fling/media/service/MediaPlayerStatus;", "GetGetStatusHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		[Register ("stop", "()V", "GetStopHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		void Stop ();

		/// <summary>
		/// Getter binds getVolume ()D, so the value is a double.
		/// </summary>
		double Volume {
			[Register ("getVolume", "()D", "GetGetVolumeHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
			// Setter binds setVolume (D)V; the controller side reaches this operation through
			// SetVolume.
			[Register ("setVolume", "(D)V", "GetSetVolume_DHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			set;
		}
	}

	/// <summary>
	/// Listener contract that both ICustomMediaPlayer and IRemoteMediaPlayer accept in their add
	/// and remove calls.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/service/CustomMediaPlayer$StatusListener", "", "Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerStatusListenerInvoker")]
	public interface ICustomMediaPlayerStatusListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		/// <summary>
		/// JNI signature (MediaPlayerStatus; J)V: a status object followed by a Java long,
		/// returning nothing.
		/// </summary>
		[Register ("onStatusChange", "(Lcom/amazon/whisperplay/fling/media/service/MediaPlayerStatus;J)V", "GetOnStatusChange_Lcom_amazon_whisperplay_fling_media_service_MediaPlayerStatus_JHandler:Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerStatusListenerInvoker, AmazonFlingSDKXamarinBinding")]
		void OnStatusChange (global::Com.Amazon.Whisperplay.Fling.Media.Service.MediaPlayerStatus p0, long p1);
	}
}
