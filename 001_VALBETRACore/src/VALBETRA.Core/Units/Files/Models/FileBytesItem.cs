/*
 * Immutable. The constructor sets the field name, bytes and name once, and stores the byte array
 * as passed rather than copying it.
 */
namespace VALBETRA.Core.Units.Files.Models
{
    public class FileBytesItem
    {
        public FileBytesItem(string fieldName, byte[] bytes, string name)
        {
            FieldName = fieldName;
            Bytes = bytes;
            Name = name;
        }

        public string FieldName { get; }

        public byte[] Bytes { get; }

        public string Name { get; }
    }
}
