/*
 * Holds a checklist's name and version; the JSON keys match the property names.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ChecklistInfo {
        public string? ChecklistName { get; set; }
        public string? ChecklistVersion { get; set; }
    }
}
