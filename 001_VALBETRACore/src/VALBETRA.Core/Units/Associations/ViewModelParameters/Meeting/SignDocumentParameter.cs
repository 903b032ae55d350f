/*
 * Three strings: a meeting id, a file id and a file path.
 */
namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting
{
    public class SignDocumentParameter
    {
        public string MeetingId { get; set; }
        public string FileId { get; set; }
        public string FilePath { get; set; }
    }
}
