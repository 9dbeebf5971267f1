/*
 * Describes how one table column is shown: header, width and wrapping, each with a separate
 * doc-prefixed value, plus horizontal alignment. Widths stay strings, as read from JSON.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ColumnFormatInfo {
        [JsonPropertyName("columnName")]
        public string? ColumnName { get; set; }
        [JsonPropertyName("header")]
        public string? Header { get; set; }
        [JsonPropertyName("width")]
        public string? Width { get; set; }
        [JsonPropertyName("docWidth")]
        public string? DocWidth { get; set; }
        [JsonPropertyName("textWrap")]
        public bool TextWrap { get; set; }
        [JsonPropertyName("docTextWrap")]
        public bool DocTextWrap { get; set; }
        [JsonPropertyName("hAlignment")]
        public string? HAlignment { get; set; }
    }
}
