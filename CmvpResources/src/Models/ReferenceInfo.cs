/*
 * Holds a reference's id, name, type and location text, bound to camelCase JSON keys.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ReferenceInfo {
        [JsonPropertyName("referenceId")]
        public string? ReferenceId { get; set; }
        [JsonPropertyName("name")]
        public string? Name { get; set; }
        [JsonPropertyName("referenceType")]
        public string? ReferenceType { get; set; }
        [JsonPropertyName("locationData")]
        public string? LocationData { get; set; }

        public ReferenceInfo() {
        }


        /// <summary>
        /// Copies the four string properties from resRef into a new object, so later changes to one
        /// leave the other unchanged; resRef must not be null.
        /// </summary>
        public ReferenceInfo(ReferenceInfo resRef) {
            this.ReferenceId = resRef.ReferenceId;
            this.Name = resRef.Name;
            this.ReferenceType = resRef.ReferenceType;
            this.LocationData = resRef.LocationData;
        }
    }
}
