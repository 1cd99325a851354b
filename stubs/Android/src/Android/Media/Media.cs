// Stand-in for Mono.Android's Android.Media (MediaPlayer, AudioManager, AudioAttributes, ExifInterface and their
// enums): sounds and audio routing. No sound plays here; a picture's EXIF orientation is always normal.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public bool IsPlaying { get; private set; }

        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer();

        public static MediaPlayer Create(Context context, Android.Net.Uri uri) => new MediaPlayer();

        public void Start() => IsPlaying = true;

        public void Stop() => IsPlaying = false;

        public void Release() => IsPlaying = false;

        public void SeekTo(int msec)
        {
        }

        public void SetSurface(Android.Views.Surface surface)
        {
        }
    }

    public class AudioManager : Java.Lang.Object
    {
        /// <summary>
        /// Always grants focus, where Android can answer Failed.
        /// </summary>
        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener l, Stream streamType, AudioFocus durationHint) => AudioFocusRequest.Granted;

        public AudioFocusRequest AbandonAudioFocus(IOnAudioFocusChangeListener l) => AudioFocusRequest.Granted;

        /// <summary>The phone's own speaker only.</summary>
        public AudioDeviceInfo[] GetDevices(GetDevicesTargets flags) => new[] { new AudioDeviceInfo() };

        public interface IOnAudioFocusChangeListener : IJavaObject
        {
            void OnAudioFocusChange([GeneratedEnum] AudioFocus focusChange);
        }
    }

    public class AudioDeviceInfo : Java.Lang.Object
    {
        public AudioDeviceType Type => AudioDeviceType.BuiltinSpeaker;
    }

    public enum AudioDeviceType
    {
        BuiltinSpeaker = 2,
        Hdmi = 9,
        RemoteSubmix = 25,
    }

    [Flags]
    public enum GetDevicesTargets
    {
        Outputs = 2,
    }

    public enum AudioFocusRequest
    {
        Failed = 0,
        Granted = 1,
    }

    public enum AudioFocus
    {
        Gain = 1,
        GainTransientMayDuck = 3,
        Loss = -1,
    }

    public enum Stream
    {
        Music = 3,
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder SetContentType(AudioContentType contentType) => this;

            public Builder SetUsage(AudioUsageKind usage) => this;

            public AudioAttributes Build() => new AudioAttributes();
        }
    }

    public enum AudioContentType
    {
        Sonification = 4,
    }

    public enum AudioUsageKind
    {
        Notification = 5,
    }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate270 = 8;

        public ExifInterface(string filename)
        {
        }

        /// <summary>
        /// Returns the caller's default for every tag without reading the file, where Android reads
        /// the file's EXIF data.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }

    public enum Orientation
    {
        Normal = 1,
    }
}
