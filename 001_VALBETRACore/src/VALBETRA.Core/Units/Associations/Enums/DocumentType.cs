/*
 * Kinds of attached document, serialized through DefaultUnknownEnumConvert; numbers follow
 * declaration order, with IMG as zero.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum DocumentType
    {
        IMG, //photo
        DOC, //microsoft document (word,open, etc.)
        EXCEL,
        PDF,
        GIF,
        ZIP
    }
}
