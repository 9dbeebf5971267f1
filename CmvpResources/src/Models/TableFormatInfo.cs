/*
 * Describes a table's layout: name, display text and width, optional group and split column names,
 * a list of triggers and one ColumnFormatInfo per column. The lists stay null when the JSON omits
 * them.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class TableFormatInfo {
        [JsonPropertyName("tableName")]
        public string? TableName { get; set; }
        [JsonPropertyName("displayText")]
        public string? DisplayText { get; set; }
        [JsonPropertyName("tableWidth")]
        public string? TableWidth { get; set; }
        [JsonPropertyName("groupColumnName")]
        public string? GroupColumnName { get; set; }
        [JsonPropertyName("splitColumnName")]
        public string? SplitColumnName { get; set; }
        [JsonPropertyName("triggersList")]
        public List<TriggerItem>? TriggersList { get; set; }
        [JsonPropertyName("columnFormatInfoList")]
        public List<ColumnFormatInfo>? ColumnFormatInfoList { get; set; }
    }
}
