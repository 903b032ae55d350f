namespace VALBETRA.Core.Units.Network.Models
{
    public class ProgressDownloadBytes
    {
        public ProgressDownloadBytes(string url, long bytesReceived, long totalBytes)
        {
            Url = url;
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public string Url { get; }

        public long BytesReceived { get; }

        public long TotalBytes { get; }
    }
}
