/*
 * JSON-mapped security function entry that carries display ordering. CompareTo ranks entries by
 * SF_ORDER and breaks ties with sfSubOrder.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models
{
    /// <summary>
    /// Internal security function list with display order.
    /// </summary>
    public class SecurityFunctionsInternal : IComparable
    {
        [JsonPropertyName("SF_ID")]
        public int SfId { get; set; }

        [JsonPropertyName("SF_CANONICAL_NAME")]
        public string SfCanonicalName { get; set; }

        /// <summary>
        /// The nullable text fields stay null when their keys are absent from the JSON.
        /// </summary>
        [JsonPropertyName("sfName")]
        public string? SfName { get; set; }

        [JsonPropertyName("SF_ABBREV")]
        public string SfAbbrev { get; set; }
        
        [JsonPropertyName("Main_Function")]
        public string MainFunction { get; set; }
        
        [JsonPropertyName("SF_ORDER")]
        public int SfOrder { get; set; }
        [JsonPropertyName("sfSubName")]
        public string? SfSubName { get; set; }
        [JsonPropertyName("sfNameAbbrev")]
        public string? SfNameAbbrev { get; set; }
        [JsonPropertyName("sfSubNameAbbrev")]
        public string? SfSubNameAbbrev { get; set; }
        /// <summary>
        /// A missing sfSubOrder key leaves 0, so such an entry sorts before any sibling with a
        /// positive sub-order.
        /// </summary>
        [JsonPropertyName("sfSubOrder")]
        public int SfSubOrder { get; set; }

        /// <summary>
        /// Example: SfOrder 2 with SubOrder 5 against SfOrder 2 with SubOrder 1 ties on the first
        /// key, so the second entry sorts first. Passing a different type throws
        /// InvalidCastException, and passing null throws NullReferenceException.
        /// </summary>
        public int CompareTo(object obj) {
            SecurityFunctionsInternal otherItem = (SecurityFunctionsInternal)obj;
            int cmp = SfOrder.CompareTo(otherItem.SfOrder);
            if (cmp == 0) {
                return this.SfSubOrder.CompareTo(otherItem.SfSubOrder);
            }
            return cmp;
        }
    }
}
