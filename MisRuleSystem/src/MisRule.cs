/*
 * Holds one node of a rule tree read from JSON: a type name, its string values, and child rules
 * that Operator nodes combine.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MisRuleSystem
{
    public class MisRule
    {
        [JsonPropertyName("ruleType")]
        public string RuleType { get; set; }


        [JsonPropertyName("ruleValueList")]
        public List<string> RuleValueList { get; set; }

        [JsonPropertyName("childRuleList")]
        public List<MisRule> ChildRuleList { get; set; }
    }
}
