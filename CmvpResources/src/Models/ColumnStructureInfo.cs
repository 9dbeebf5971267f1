/*
 * Describes where a column's data comes from: a list of source names, a source type and child
 * property names, each bound to a camelCase JSON key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ColumnStructureInfo {
        [JsonPropertyName("columnName")]
        public string? ColumnName { get; set; }
        [JsonPropertyName("sources")]
        public List<string>? Sources { get; set; }
        [JsonPropertyName("sourceType")]
        public string? SourceType { get; set; }
        [JsonPropertyName("childProperties")]
        public List<string>? ChildProperties { get; set; }
    }
}
