using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VALBETRA.Core.Units.Network.JsonConverters
{
    /// <summary>
    /// Reads an enum from its name or number; a value the enum lacks reads as the enum's default
    /// (null for a nullable enum), so a newer server does not break the app.
    /// </summary>
    public class DefaultUnknownEnumConvert : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            var defaultValue = enumType == objectType ? Activator.CreateInstance(enumType) : null;

            if (reader.TokenType == JsonToken.Null)
            {
                return defaultValue;
            }

            if (reader.TokenType == JsonToken.String)
            {
                var name = reader.Value?.ToString();
                var match = Enum.GetNames(enumType)
                    .FirstOrDefault(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
                return match != null ? Enum.Parse(enumType, match) : defaultValue;
            }

            if (reader.TokenType == JsonToken.Integer)
            {
                var value = Enum.ToObject(enumType, Convert.ToInt64(reader.Value));
                return Enum.IsDefined(enumType, value) ? value : defaultValue;
            }

            return defaultValue;
        }
    }
}
