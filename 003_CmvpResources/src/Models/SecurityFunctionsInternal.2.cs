using System;
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    /// <summary>
    /// Sorts by SfOrder and then SfSubOrder, ignoring names.
    /// </summary>
    public class SecurityFunctionsInternal : IComparable {
        [JsonPropertyName("sfId")]
        public int SfId { get; set; }
        [JsonPropertyName("sfName")]
        public string? SfName { get; set; }
        /// <summary>
        /// The lower-case property name is used by anything that binds to it by name.
        /// </summary>
        [JsonPropertyName("sfAbbrev")]
        public string? sfAbbrev { get; set; }
        [JsonPropertyName("sfSubName")]
        public string? SfSubName { get; set; }
        [JsonPropertyName("sfNameAbbrev")]
        public string? SfNameAbbrev { get; set; }
        [JsonPropertyName("sfSubNameAbbrev")]
        public string? SfSubNameAbbrev { get; set; }
        [JsonPropertyName("sfOrder")]
        public int SfOrder { get; set; }
        [JsonPropertyName("sfSubOrder")]
        public int SfSubOrder { get; set; }

        /// <summary>
        /// Throws InvalidCastException if the other object is a different type.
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
