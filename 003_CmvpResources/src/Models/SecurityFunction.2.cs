using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    /// <summary>
    /// Sorted by Sf Abbreviation
    /// </summary>
    public class SecurityFunction {
        [JsonPropertyName("sfId")]
        public int SfId { get; set; }
        [JsonPropertyName("sfAbbrev")]
        public string? SfAbbrev { get; set; }

        /// <summary>
        /// The class does not declare IComparable, so the standard sorts will not use this. It
        /// throws if SfAbbrev is null.
        /// </summary>
        public int CompareTo(object obj) {
            SecurityFunction otherAlgo = (SecurityFunction)obj;
            return this.SfAbbrev.CompareTo(otherAlgo.SfAbbrev);
        }
    }
}
