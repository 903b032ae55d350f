/*
 * An immutable snapshot of bytes sent against the total length, with the caller's tag.
 */
namespace VALBETRA.Core.Units.Files.Models
{
    public class FileUploadProgress
    {
        public FileUploadProgress(long totalBytesSent, long totalLength, string tag)
        {
            TotalBytesSent = totalBytesSent;
            TotalLength = totalLength;
            Tag = tag;
        }

        public long TotalBytesSent { get; }

        public long TotalLength { get; }

        public string Tag { get; }

        /// <summary>
        /// A fraction, not a percent: 250 of 1000 bytes gives 0.25. A total of 0 gives 0 instead of
        /// dividing by zero.
        /// </summary>
        public double Percentage => TotalLength > 0 ? (double)TotalBytesSent / TotalLength : 0;
    }
}
