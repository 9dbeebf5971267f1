using System.Text.Json;
using System.Text.Json.Serialization;


namespace CmvpModule.Services
{
    /// <summary>
    /// Reads a JSON null as an empty string, so a string member is never left null.
    /// </summary>
    public class JsonReaderNullToEmptyStringConverter : JsonConverter<string>
    {
        // Without this the serializer sets null itself and never calls Read for a null token.
        public override bool HandleNull => true;

        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert == typeof(string);
        }

        public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) { return ""; }

            // Only the first string converter in the options is ever asked, so any other token is
            // handed on to the next one added after this, such as the array converter; without one
            // GetString reads it and throws if it is not a string.
            var next = options.Converters.OfType<JsonConverter<string>>().SkipWhile(x => x != this).Skip(1).FirstOrDefault();
            return next == null ? reader.GetString() : next.Read(ref reader, typeToConvert, options);
        }

        public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value);
        }
    }
}
