namespace FenveTro.Android.Support
{
    /// <summary>How far the download of a URL has come.</summary>
    public class DownloadBytesProgress
    {
        private readonly int bytesReceived;
        private readonly int totalBytes;

        public DownloadBytesProgress(string url, int bytesReceived, int totalBytes)
        {
            this.bytesReceived = bytesReceived;
            this.totalBytes = totalBytes;
        }

        /// <summary>The share received, 0 to 1; 0 while the total is unknown.</summary>
        public float PercentComplete => totalBytes <= 0 ? 0 : (float)bytesReceived / totalBytes;
    }
}
