/*
 * JSON-mapped security function record that pairs a numeric SF_ID with its abbreviation. CompareTo
 * orders records by abbreviation using culture-sensitive string comparison.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models
{
    public class SecurityFunction
    {
        [JsonPropertyName("SF_ID")]
        public int SfId { get; set; }

        [JsonPropertyName("SF_ABBREV")]
        public string SfAbbrev { get; set; }

        public int CompareTo(object obj) {
            SecurityFunction otherAlgo = (SecurityFunction)obj;
            return this.SfAbbrev.CompareTo(otherAlgo.SfAbbrev);
        }
    }
}
