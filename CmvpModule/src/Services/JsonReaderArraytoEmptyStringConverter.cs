using System.Text.Json;
using System.Text.Json.Serialization;


namespace CmvpModule.Services
{
    /// <summary>
    /// Reads a JSON array where a string is expected as an empty string; the array is skipped.
    /// </summary>
    public class JsonReaderArraytoEmptyStringConverter : JsonConverter<string>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert == typeof(string);
        }

        public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.StartArray)
            {
                reader.Skip();
                return "";
            }

            // Any other kind of token is left to GetString, which throws if it is not a string.
            return reader.GetString();
        }

        public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value);
        }
    }
}
