/*
 * JSON models of a building and its list of sections. Each Section holds an id, a name read from
 * the "name" key into SectionName, and integer FirstFloor and LastFloor values.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Neighbourhood
{
    public class BuildingSections
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("sections")]
        public List<Section> Sections { get; set; }
    }

    public class Section
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string SectionName { get; set; }
        [JsonProperty("firstFloor")]
        public int FirstFloor { get; set; }
        [JsonProperty("lastFloor")]
        public int LastFloor { get; set; }
    }
}
