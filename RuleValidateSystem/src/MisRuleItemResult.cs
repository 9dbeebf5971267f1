/*
 * Holds the outcome of checking one rule item and serializes it under fixed JSON names.
 * RuleValidate builds one per rule from the item and two flags. The JsonIgnore properties and
 * ToString only give display forms, and in ToString applicability decides the prefix before the
 * pass flag does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RuleValidateSystem
{
    public class MisRuleItemResult
    {
        public MisRuleItemResult()
        {
        }
        public MisRuleItemResult(MisRuleItem item, bool ruleAppliesResult, bool ruleResult,string preTitleText="", string postTitleText="")
        {
            Name = item.Name;
            // Post text follows a space, so title "X" with post text " - Rule Not Applicable"
            // becomes "X  - Rule Not Applicable", and an empty post text leaves a trailing space.
            Title = preTitleText + item.Title + " " + postTitleText;
            Category = item.Category;
            DataGroups = new List<string>();
            // A new list is filled, so the result does not share the item's list.
            DataGroups.AddRange(item.DataGroups);
            Result = ruleResult;
            RuleAppliesResult = ruleAppliesResult;
        }
        /// <summary>
        /// the name of the requirement
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("title")]
        public string Title { get; set; }
        [JsonPropertyName("catetory")]
        public string Category { get; set; }
        [JsonPropertyName("dataGroups")]
        public List<string> DataGroups { get; set; }

        [JsonPropertyName("ruleAppliesResult")]
        public bool RuleAppliesResult { get; set; }
        [JsonPropertyName("result")]
        public bool Result { get; set; }

        [JsonIgnore]
        public string DataGroupFirst {
            get
            {
                // Null when the list is empty.
                return DataGroups.FirstOrDefault();
            }
        }

        [JsonIgnore]
        public string DataGroupsStr
        {
            get
            {
                return string.Join(", ",DataGroups);
            }
        }

        public override string ToString()
        {
            string result;
            if (RuleAppliesResult == false)
            {
                result = "N/A: ";
            }
            else if (Result == true)
            {
                result = "Passed: ";
            }
            else
            {
                result = "Failed: ";
            }
                return result + Title;
        }
    }
}
