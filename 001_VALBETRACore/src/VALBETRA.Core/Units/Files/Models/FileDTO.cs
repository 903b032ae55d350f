/*
 * A mutable file record; none of its four values is checked against the others.
 */
namespace VALBETRA.Core.Units.Files.Models
{
    public class FileDTO
    {
        public string FileName { get; set; }

        public string FileType { get; set; }

        public string FilePath { get; set; }

        public byte[] FileData { get; set; }
    }
}
