using Newtonsoft.Json;

namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// A search by a key word (transport brands and models).
    /// </summary>
    public class KeyWordSearchData
    {
        [JsonProperty(PropertyName = "keyWord")]
        public string KeyWord;

        public KeyWordSearchData(string keyWord)
        {
            KeyWord = keyWord;
        }
    }
}
