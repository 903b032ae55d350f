/*
 * Subdivisions of a building, each pinned to an explicit number from 0 to 4, so reordering the
 * members keeps stored values unchanged.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum SectionType
    {
        SECTION = 0, //блок
        HOUSING = 1, //корпус
        ENTRANCE = 2, //подъезд
        PARKING = 3, //паркинг
        FRONT = 4 //очередь строительства
    }
}
