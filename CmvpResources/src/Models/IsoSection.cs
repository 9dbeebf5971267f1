/*
 * Holds a section's numeric id, its number as a string, and two name strings, SectionName and
 * SectionNameUpper, all bound to camelCase JSON keys.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class IsoSection {
        [JsonPropertyName("sectionId")]
        public int SectionId { get; set; }
        [JsonPropertyName("sectionNum")]
        public string SectionNum { get; set; }
        [JsonPropertyName("sectionName")]
        public string SectionName { get; set; }
        [JsonPropertyName("sectionNameUpper")]
        public string SectionNameUpper { get; set; }
    }
}
