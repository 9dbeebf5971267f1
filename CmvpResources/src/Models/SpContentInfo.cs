/*
 * Describes one content entry: its name, display text, content type and whether it is required,
 * bound to camelCase JSON keys.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class SpContentInfo {
        [JsonPropertyName("contentName")]
        public string? ContentName { get; set; }
        [JsonPropertyName("displayText")]
        public string? DisplayText { get; set; }
        [JsonPropertyName("contentType")]
        public string? ContentType { get; set; }
        [JsonPropertyName("required")]
        public bool Required { get; set; }
    }
}
