/*
 * An immutable pair of a field name and a path, both set once by the constructor.
 */
namespace VALBETRA.Core.Units.Files.Models
{
    public class FilePathItem
    {
        public FilePathItem(string fieldName, string path)
        {
            FieldName = fieldName;
            Path = path;
        }

        public string FieldName { get; }

        public string Path { get; }
    }
}
