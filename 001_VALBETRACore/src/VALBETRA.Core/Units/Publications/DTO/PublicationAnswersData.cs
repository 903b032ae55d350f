/*
 * JSON answer statistics for a publication: tallies per variant, not-answered count and
 * percentage, the caller's own answer and rating, and participant details.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.DTO
{
	public class PublicationAnswersData
	{
		[JsonProperty(PropertyName = "answers")]
		public List<AnswerData> Answers { get; set; }

		[JsonProperty(PropertyName = "notAnsweredCount")]
		public int NotAnsweredCount { get; set; }

		[JsonProperty(PropertyName = "notAnsweredPercent")]
		public double NotAnsweredPercent { get; set; }

		[JsonProperty(PropertyName = "ownAnswer")]
		public string OwnAnswer { get; set; }

        /// <summary>
        /// The JSON key "ownLikeValue" maps to the LikeValue property, so the key and the property
        /// name differ.
        /// </summary>
        [JsonProperty(PropertyName = "ownLikeValue")]
        public RateType LikeValue { get; set; }

		[JsonProperty(PropertyName = "participantsCount")]
		public int ParticipantsCount { get; set; }

		/// <summary>
		/// Read from "participantsIsApartments" as a plain boolean flag.
		/// </summary>
		[JsonProperty(PropertyName = "participantsIsApartments")]
		public bool ParticipantsIsApartments { get; set; }
	}
}
