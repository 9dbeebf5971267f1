using System.Text.Json.Serialization;

namespace CmvpResources.Models
{
    /// <summary>
    /// Public security function entry, keyed by SF_ID and looked up by SF_ABBREV exact match.
    /// </summary>
    public class SecurityFunction
    {
        [JsonPropertyName("SF_ID")]
        public int SfId { get; set; }

        [JsonPropertyName("SF_ABBREV")]
        public string SfAbbrev { get; set; }
    }
}
