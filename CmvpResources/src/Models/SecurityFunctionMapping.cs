/*
 * JSON-mapped link row that ties a security function ID to a canonical algorithm ID and a
 * publication ID; AlgorithmsService searches these rows from either side. The page number and
 * version are kept as strings.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models
{
    public class SecurityFunctionMapping
    {
        [JsonPropertyName("SF_ID")]
        public int SfId { get; set; }

        [JsonPropertyName("CANONICAL_ALGORITHM_ID")]
        public int CanonicalAlgorithmId { get; set; }

        [JsonPropertyName("PUBLICATION_ID")]
        public int PublicationId { get; set; }

        [JsonPropertyName("PAGE_NUM")]
        public string PageNum { get; set; }

        [JsonPropertyName("CURRENT_VERSION")]
        public string CurrentVersion { get; set; }
    }
}
