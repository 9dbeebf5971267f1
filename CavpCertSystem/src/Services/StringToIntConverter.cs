/*
 * JSON converter for int values that accepts numbers, numeric strings and null. Null, empty
 * strings and strings that don't parse all become 0, and writing always emits a plain number.
 */
using System.Text.Json;
using System.Text.Json.Serialization;


namespace CavpCertSystem.Services
{
    public class StringToIntConverter : JsonConverter<int>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert == typeof(int);
        }

        public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) { return 0; }

            if (reader.TokenType == JsonTokenType.String)
            {
                string strValue = reader.GetString();
                // For example, "42" reads as 42, while "" and "abc" both read as 0.
                if (string.IsNullOrEmpty(strValue)) { return 0; }
                if (int.TryParse(strValue, out int intValue)) { return intValue; }
                return 0;
            }

            // Any other token goes to GetInt32, which throws when the token is not a number that
            // fits in an int, such as 1.5.
            return reader.GetInt32();
        }

        public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue(value);
        }
    }
}
