/*
 * Links a canonical algorithm id to a Cvl flag and a capability number, read from camelCase JSON.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class CvlMapping {
        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }
        [JsonPropertyName("cvl")]
        public bool Cvl { get; set; }
        [JsonPropertyName("capability")]
        public int Capability { get; set; }
    }
}
