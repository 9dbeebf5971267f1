/*
 * One named resource with its candidate sources, in the order ResourceDataProvider tries them; the
 * group file holds a list of these.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ResourceDataItem {
        [JsonPropertyName("resourceName")]
        public string ResourceName { get; set; }
        [JsonPropertyName("resourceSourceList")]
        public List<ResourceSource> ResourceSourceList { get; set; }
    }
}
