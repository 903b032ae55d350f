using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.Payments
{
    /// <summary>
    /// DEBIT is 0 and is the direction of an unset payment.
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum PaymentDirection
    {
        //дебет - отсанется за жильцами
        DEBIT,
        //кридит - уйдет со счета
        CREDIT
    }
}
