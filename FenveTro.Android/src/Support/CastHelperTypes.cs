/*
 * Enums for cast connection and playback state, a listener for cast events that also reports the
 * local player position, and periods for graphs.
 */
namespace FenveTro.Android.Support
{
    public enum CastState
    {
        Connected,
        Disconnected
    }

    public enum CastPlayerState
    {
        Idle,
        Paused,
        Playing
    }

    public interface ICastHelperStateListener
    {
        void OnCastStarted();

        void OnCastPaused();

        void OnCastStopped(bool isCompleted);

        long GetLocalPlayerPosition();
    }

    public enum GraphType
    {
        Monthly,
        Quarterly,
        Yearly,
        ToDate
    }
}
