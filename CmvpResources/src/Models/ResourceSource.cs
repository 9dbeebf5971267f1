/*
 * One way to load a resource: SourceType selects File, FileWithVersion or Endpoint handling,
 * SourcePath is a path, wildcard or URL, and CacheDays limits cache age.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ResourceSource {
        [JsonPropertyName("sourceType")]
        public string SourceType { get; set; }
        [JsonPropertyName("sourceRootProperty")]
        public string SourceRootProperty { get; set; }
        [JsonPropertyName("sourcePath")]
        public string SourcePath { get; set; }
        [JsonPropertyName("cacheDays")]
        public int CacheDays { get; set; }
    }
}
