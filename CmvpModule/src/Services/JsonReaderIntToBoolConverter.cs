using System.Text.Json;
using System.Text.Json.Serialization;


namespace CmvpModule.Services
{
    /// <summary>
    /// Reads bools leniently: a JSON number is false when 0 and true otherwise, and true or false
    /// are read as they are.
    /// </summary>
    public class JsonReaderIntToBoolConverter : JsonConverter<bool>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert == typeof(bool);
        }

        public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Number)
            {
                return reader.GetInt32() != 0;
            }

            // Any other kind of token is left to GetBoolean, which throws if the token is not true
            // or false.
            return reader.GetBoolean();
        }

        public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
        {
            writer.WriteBooleanValue(value);
        }
    }
}
