/*
 * A Json.NET converter that reads a payload object and picks its concrete payload class from the
 * string in its "Name" property. Writing passes the value straight to the serializer.
 */
using System;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Units.Messenger.JsonConverters
{
    public class MessagePayloadConvert : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject item = JObject.Load(reader);
            string payloadType = item["Name"]?.Value<string>();
            switch (payloadType)
            {
                case nameof(TextPayload):
                    return item.ToObject<TextPayload>();
                case nameof(PhotoPayload):
                    return item.ToObject<PhotoPayload>();
                case nameof(FilePayload):
                    return item.ToObject<FilePayload>();
                default:
                    // A missing or unrecognized Name gives null rather than an error. Names other
                    // than the three listed, such as DatePayload or SystemPayload, also come back
                    // null.
                    return null;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
