/*
 * Pairs a property name with a string value, both read from JSON.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class SetterItem {
        [JsonPropertyName("property")]
        public string? Property { get; set; }
        [JsonPropertyName("value")]
        public string? Value { get; set; }
    }
}
