/*
 * Json.NET converter that reads loosely typed JSON into bool or bool? and writes plain JSON
 * booleans. It accepts real booleans, integers and text.
 */
using System;
using Newtonsoft.Json;

namespace jalvoVan.Core.Converters
{
    public class BoolConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool) || objectType == typeof(bool?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.Value)
            {
                case null:
                    // A JSON null gives null only when the target is bool?; a plain bool target
                    // gets false.
                    return objectType == typeof(bool?) ? (object)null : false;
                case bool boolValue:
                    return boolValue;
                case long number:
                    return number != 0;
                default:
                    string text = reader.Value.ToString().Trim();
                    // Text is trimmed and compared ignoring case, and only "1", "true" or "yes"
                    // count as true; "0", "no" or " false " give false. A double lands here too:
                    // 1.0 becomes "1" and so true, while 0.5 gives false.
                    return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)value);
        }
    }
}
