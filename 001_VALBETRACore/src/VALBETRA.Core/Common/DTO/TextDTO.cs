/*
 * Describes text delivered with formatting: the plain string plus a list of ranges, each giving a
 * color, a font type and the start index, length and last index it covers.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Common.DTO
{
    public class TextDTO
    {
        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "textFormat")]
        public List<TextFormat> Format { get; set; }
    }

    public class TextFormat
    {
        /// <summary>
        /// These are public fields, not properties; Json.NET still maps them by the given names.
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        public ColorPalette Color;

        [JsonProperty(PropertyName = "lastIndex")]
        public int LastIndex;

        [JsonProperty(PropertyName = "length")]
        public int Length;

        [JsonProperty(PropertyName = "startIndex")]
        public int StartIndex;

        [JsonProperty(PropertyName = "type")]
        public FontType FontType;
    }
}
