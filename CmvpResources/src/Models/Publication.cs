/*
 * Holds a publication's numeric id, name, title and URL as read from or written to camelCase JSON
 * keys.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class Publication {
        [JsonPropertyName("publicationId")]
        public int PublicationId { get; set; }
        [JsonPropertyName("name")]
        public string? Name { get; set; }
        [JsonPropertyName("title")]
        public string? Title { get; set; }
        [JsonPropertyName("url")]
        public string? Url { get; set; }
    }
}
