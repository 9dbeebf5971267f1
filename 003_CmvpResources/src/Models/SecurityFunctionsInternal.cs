using System.Text.Json.Serialization;

namespace CmvpResources.Models
{
    /// <summary>
    /// Internal security function list with display order. The lowercase sfAbbrev property maps to
    /// SF_ABBREV.
    /// </summary>
    public class SecurityFunctionsInternal
    {
        [JsonPropertyName("SF_ID")]
        public int SfId { get; set; }

        [JsonPropertyName("SF_CANONICAL_NAME")]
        public string SfCanonicalName { get; set; }

        [JsonPropertyName("SF_ABBREV")]
        public string sfAbbrev { get; set; }
        
        [JsonPropertyName("Main_Function")]
        public string MainFunction { get; set; }
        
        /// <summary>
        /// Sort key for GetSecurityFunctionsInternal only. The "AndIds" variant keeps file order.
        /// </summary>
        [JsonPropertyName("SF_ORDER")]
        public int SfOrder { get; set; }
    }
}
