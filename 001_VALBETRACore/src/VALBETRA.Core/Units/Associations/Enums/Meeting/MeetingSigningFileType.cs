/*
 * Kinds of meeting file that are signed: the invitation or the voting list.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum MeetingSigningFileType
    {
        INVITATION, //Приглашение
        VOTING_LIST //Бюллетень
    }
}
