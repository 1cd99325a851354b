/*
 * Declares the controller-side bindings for driving a media player on another device. Every
 * operation except Name and UniqueIdentifier returns an IRemoteMediaPlayerAsyncFuture at once
 * instead of a value. The caller then either blocks on the IFuture it extends or passes an
 * IRemoteMediaPlayerFutureListener to GetAsync, whose FutureIsNow receives the completed future.
 * Status listeners use the service-side ICustomMediaPlayerStatusListener type, so one listener
 * implementation fits both this interface and ICustomMediaPlayer. Each member's Register attribute
 * pairs the C# member with a Java method name and JNI signature, and that pairing must stay exact
 * for calls to resolve.
 */
using Java.Interop;
using Com.Amazon.Whisperplay.Fling.Media.Controller;
using Com.Amazon.Whisperplay.Fling.Media.Service;
using Java.Lang;

namespace Com.Amazon.Whisperplay.Fling.Media.Controller {
    /// <summary>
    /// A remote media player capable of controlling media players on a remote device.
    /// </summary>
    [global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer", "", "Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker")]
    public interface IRemoteMediaPlayer : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		/// <summary>
		/// The JNI signature takes a CustomMediaPlayer$StatusListener and returns
		/// RemoteMediaPlayer$AsyncFuture, so registration itself reports completion through a
		/// future. The third Register argument names the handler on IRemoteMediaPlayerInvoker that
		/// routes calls when Java invokes a managed implementation.
		/// </summary>
		[Android.Runtime.Register ("addStatusListener", "(Lcom/amazon/whisperplay/fling/media/service/CustomMediaPlayer$StatusListener;)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetAddStatusListener_Lcom_amazon_whisperplay_fling_media_service_CustomMediaPlayer_StatusListener_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture AddStatusListener (global::Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerStatusListener p0);

		/// <summary>
		/// Unlike ICustomMediaPlayer.Duration, which is a long, this getter returns a future.
		/// Reading the property sends a request rather than returning a cached number.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Duration {
			[Android.Runtime.Register ("getDuration", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetGetDurationHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// The single JNI parameter is a java.lang.String, so p0 crosses as a Java string.
		/// </summary>
		[Android.Runtime.Register ("isMimeTypeSupported", "(Ljava/lang/String;)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetIsMimeTypeSupported_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture IsMimeTypeSupported (string p0);

		/// <summary>
		/// Exposed as a method here, while ICustomMediaPlayer folds isMute and setMute into one
		/// Mute property; it pairs with SetMute below.
		/// </summary>
		[Android.Runtime.Register ("isMute", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetIsMuteHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture IsMute ();

		/// <summary>
		/// The future's result corresponds to the MediaPlayerInfo that ICustomMediaPlayer.MediaInfo
		/// returns directly.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture MediaInfo {
			[Android.Runtime.Register ("getMediaInfo", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetGetMediaInfoHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Returns a plain string with no future, so it needs no round trip to a future before use.
		/// </summary>
		string Name {
			[Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Pause, Play and Stop take no arguments and all return futures, so a caller wanting
		/// completion must wait on or listen to the returned object.
		/// </summary>
		[Android.Runtime.Register ("pause", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetPauseHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Pause ();

		[Android.Runtime.Register ("play", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetPlayHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Play ();

		/// <summary>
		/// A future here, unlike the long returned by ICustomMediaPlayer.Position.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Position {
			[Android.Runtime.Register ("getPosition", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetGetPositionHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Takes the same listener type that AddStatusListener registered.
		/// </summary>
		[Android.Runtime.Register ("removeStatusListener", "(Lcom/amazon/whisperplay/fling/media/service/CustomMediaPlayer$StatusListener;)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetRemoveStatusListener_Lcom_amazon_whisperplay_fling_media_service_CustomMediaPlayer_StatusListener_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture RemoveStatusListener (global::Com.Amazon.Whisperplay.Fling.Media.Service.ICustomMediaPlayerStatusListener p0);

		/// <summary>
		/// JNI signature (PlayerSeekMode; J): a seek-mode object followed by a Java long, which
		/// maps to C# long p1.
		/// </summary>
		[Android.Runtime.Register ("seek", "(Lcom/amazon/whisperplay/fling/media/service/CustomMediaPlayer$PlayerSeekMode;J)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSeek_Lcom_amazon_whisperplay_fling_media_service_CustomMediaPlayer_PlayerSeekMode_JHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Seek (global::Com.Amazon.Whisperplay.Fling.Media.Service.CustomMediaPlayerPlayerSeekMode p0, long p1);

		[Android.Runtime.Register ("sendCommand", "(Ljava/lang/String;)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSendCommand_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture SendCommand (string p0);

		/// <summary>
		/// JNI arguments are two java.lang.String values followed by two booleans (ZZ), in the
		/// order p0 to p3.
		/// </summary>
		[Android.Runtime.Register ("setMediaSource", "(Ljava/lang/String;Ljava/lang/String;ZZ)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSetMediaSource_Ljava_lang_String_Ljava_lang_String_ZZHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture SetMediaSource (string p0, string p1, bool p2, bool p3);

		/// <summary>
		/// The setter half of mute control, with IsMute as the reader; C# bool maps to JNI Z.
		/// </summary>
		[Android.Runtime.Register ("setMute", "(Z)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSetMute_ZHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture SetMute (bool p0);

		[Android.Runtime.Register ("setPlayerStyle", "(Ljava/lang/String;)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSetPlayerStyle_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture SetPlayerStyle (string p0);

		/// <summary>
		/// The interval crosses as a Java long (J).
		/// </summary>
		[Android.Runtime.Register ("setPositionUpdateInterval", "(J)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSetPositionUpdateInterval_JHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture SetPositionUpdateInterval (long p0);

		/// <summary>
		/// The volume crosses as a Java double (D); reading it back goes through the Volume
		/// property's future.
		/// </summary>
		[Android.Runtime.Register ("setVolume", "(D)Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetSetVolume_DHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture SetVolume (double p0);

		/// <summary>
		/// The future's result corresponds to the MediaPlayerStatus that ICustomMediaPlayer.Status
		/// returns directly.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Status {
			[Android.Runtime.Register ("getStatus", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetGetStatusHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		[Android.Runtime.Register ("stop", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetStopHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Stop ();

		/// <summary>
		/// Like Name, a synchronous string getter.
		/// </summary>
		string UniqueIdentifier {
			[Android.Runtime.Register ("getUniqueIdentifier", "()Ljava/lang/String;", "GetGetUniqueIdentifierHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Read-only here; writes go through SetVolume, whereas ICustomMediaPlayer.Volume has both
		/// get and set.
		/// </summary>
		global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFuture Volume {
			[Android.Runtime.Register ("getVolume", "()Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture;", "GetGetVolumeHandler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}
	}

	/// <summary>
	/// JavaTypeParameters records the Java generic T only as metadata, so C# sees the result as an
	/// untyped Java object from IFuture and the caller must convert it to the expected type.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$AsyncFuture", "", "Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFutureInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public interface IRemoteMediaPlayerAsyncFuture : global::Java.Util.Concurrent.IFuture, global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Non-blocking counterpart to IFuture's get: returns void and hands completion to p0's
		// FutureIsNow.
		[Android.Runtime.Register ("getAsync", "(Lcom/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$FutureListener;)V", "GetGetAsync_Lcom_amazon_whisperplay_fling_media_controller_RemoteMediaPlayer_FutureListener_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerAsyncFutureInvoker, AmazonFlingSDKXamarinBinding")]
		void GetAsync (global::Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerFutureListener p0);
	}

	/// <summary>
	/// Callback contract for GetAsync; its T is likewise only recorded through JavaTypeParameters.
	/// </summary>
	[global::Android.Runtime.Register ("com/amazon/whisperplay/fling/media/controller/RemoteMediaPlayer$FutureListener", "", "Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerFutureListenerInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public interface IRemoteMediaPlayerFutureListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Receives the completed future as a plain IFuture, so the implementation reads the value
		// from it and converts the untyped result itself.
		[Android.Runtime.Register ("futureIsNow", "(Ljava/util/concurrent/Future;)V", "GetFutureIsNow_Ljava_util_concurrent_Future_Handler:Com.Amazon.Whisperplay.Fling.Media.Controller.IRemoteMediaPlayerFutureListenerInvoker, AmazonFlingSDKXamarinBinding")]
		void FutureIsNow (global::Java.Util.Concurrent.IFuture p0);
	}
}
