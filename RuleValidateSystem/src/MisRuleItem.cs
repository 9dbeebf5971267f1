using System.Collections.Generic;
using System.Text.Json.Serialization;
using MisRuleSystem;

namespace RuleValidateSystem
{
    /// <summary>
    /// One entry of the validation rule list: the rule, the rule that says whether it applies,
    /// and how its result is titled and grouped.
    /// </summary>
    public class MisRuleItem
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonPropertyName("category")]
        public string Category { get; set; }

        [JsonPropertyName("dataGroups")]
        public List<string> DataGroups { get; set; }

        [JsonPropertyName("ruleApplies")]
        public MisRule RuleApplies { get; set; }

        [JsonPropertyName("rule")]
        public MisRule Rule { get; set; }
    }
}
