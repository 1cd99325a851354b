namespace FenveTro.Android.Support.VideoPlayer
{
    /// <summary>How a video is streamed: an HLS playlist or a single file.</summary>
    public enum MediaContentType
    {
        Hls,
        Other
    }
}
