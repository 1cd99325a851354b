namespace FenveTro.MVVM.Models
{
    /// <summary>How far a file download has got: bytes received of the total (0 when the answer gave no length).</summary>
    public class DownloadBytesProgress
    {
        public DownloadBytesProgress(string fileName, int bytesReceived, int totalBytes)
        {
            FileName = fileName;
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public string FileName { get; }
        public int BytesReceived { get; }
        public int TotalBytes { get; }

        /// <summary>The fraction received, 0 to 1 (0 while the total is unknown).</summary>
        public float PercentComplete => TotalBytes <= 0 ? 0 : (float)BytesReceived / TotalBytes;
    }
}
