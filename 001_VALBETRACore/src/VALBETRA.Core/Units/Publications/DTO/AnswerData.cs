/*
 * JSON tally for one answer variant: the variant id, how many answers chose it, and its
 * percentage.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class AnswerData
    {
        [JsonProperty(PropertyName = "variantId")]
        public string VariantId { get; set; }

        [JsonProperty(PropertyName = "answersCount")]
        public int AnswersCount { get; set; }

        [JsonProperty(PropertyName = "answersPercent")]
        public double AnswersPercent { get; set; }
    }
}
