using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Files.Models
{
    /// <summary>
    /// A file stored on the server, as the upload answers it.
    /// </summary>
    public class File
    {
        public string Link { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
