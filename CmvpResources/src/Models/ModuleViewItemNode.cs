/*
 * Forms a tree of views: each node has a name, title, type and source, and ChildViewItemList holds
 * nested nodes of the same type, to any depth, or is null.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ModuleViewItemNode {
        [JsonPropertyName("viewName")]
        public string? ViewName { get; set; }
        [JsonPropertyName("viewTitle")]
        public string? ViewTitle { get; set; }
        [JsonPropertyName("viewType")]
        public string? ViewType { get; set; }
        [JsonPropertyName("viewSource")]
        public string? ViewSource { get; set; }
        [JsonPropertyName("childViewItemList")]
        public List<ModuleViewItemNode>? ChildViewItemList { get; set; }
    }
}
