using Newtonsoft.Json;

namespace VALBETRA.Core.Common.Extensions
{
    public static class CloneExtensions
    {
        public static T Clone<T>(this T source)
        {
            // Don't serialize a null object, simply return the default for that object
            if (source is null)
            {
                return default;
            }
                
            // This is a JSON round trip, so only members Json.NET serializes are copied, and T
            // must be constructible by Json.NET.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}
