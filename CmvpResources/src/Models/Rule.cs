/*
 * Holds a rule's name, its text and a type string, each optional and bound to camelCase JSON.
 */
using System;
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class Rule {
        [JsonPropertyName("name")]
        public string? Name { get; set; }
        [JsonPropertyName("ruleText")]
        public string? RuleText { get; set; }
        [JsonPropertyName("type")]
        public string? Type { get; set; }
    }
}
