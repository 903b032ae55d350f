using Newtonsoft.Json;

namespace VALBETRA.Core.Helpers
{
    /// <summary>
    /// Reads a server answer that may or may not be JSON of the expected type.
    /// </summary>
    public static class DeserializeHelper
    {
        /// <summary>
        /// The object the JSON holds, or the type's default when the text is empty or not such JSON.
        /// </summary>
        public static T TryDeserialize<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default;
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default;
            }
        }
    }
}
