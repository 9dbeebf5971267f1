using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    /// <summary>
    /// Links a security function to an algorithm and a publication by their ids.
    /// </summary>
    public class SecurityFunctionMapping {
        [JsonPropertyName("sfId")]
        public int SfId { get; set; }
        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }
        [JsonPropertyName("publicationId")]
        public int PublicationId { get; set; }
    }
}
