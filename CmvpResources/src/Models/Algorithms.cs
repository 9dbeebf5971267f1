/*
 * Maps an algorithm id to its display name for JSON reading and writing.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class Algorithms {
        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }
        [JsonPropertyName("algoDisplayName")]
        public string? AlgoDisplayName { get; set; }
    }
}
