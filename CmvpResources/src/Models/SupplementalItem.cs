/*
 * One supplemental question with its id, name, text, owning section id and sort order;
 * SupplementalItemService loads and queries lists of these.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class SupplementalItem {
        [JsonPropertyName("suppId")]
        public int SuppId { get; set; }
        [JsonPropertyName("name")]
        public string? Name { get; set; }
        [JsonPropertyName("question")]
        public string? Question { get; set; }
        [JsonPropertyName("sectionId")]
        public int SectionId { get; set; }
        [JsonPropertyName("order")]
        public int Order { get; set; }
    }
}
