/*
 * Runs a list of JSON-defined rule items against a module through MisRuleEngine. SetModule hands
 * the module to the engine, and SetRuleList parses the rules and registers four named lists from
 * AlgorithmsService. Both must come before ValidateRules, which walks the items in order and
 * yields one MisRuleItemResult for each. ValidateRulesStr turns those results into status lines.
 */
using System.Collections.Generic;
using System.Data;
using System.Text.Json;

namespace RuleValidateSystem
{
    public class RuleValidate
    {
        private readonly CmvpResources.Services.AlgorithmsService _algorithmsService;
        private readonly MisRuleSystem.MisRuleEngine _ruleEngine;
        private CmvpModule.Module _module;

        private List<MisRuleItem> _ruleItemList;
        public RuleValidate(CmvpResources.Services.AlgorithmsService algorithmsService
            ,MisRuleSystem.MisRuleEngine ruleEngine)
        {
            _algorithmsService = algorithmsService;
            _ruleEngine = ruleEngine;
        }


        public void SetModule(CmvpModule.Module module)
        {
            _module = module;
            _ruleEngine.SetModule(module);
        }
        public void SetRuleList(string ruleFileStringData)
        {
            _ruleItemList = JsonSerializer.Deserialize<List<MisRuleItem>>(ruleFileStringData);


            // Clearing first means each call registers just these four lists afresh from the
            // service.
            _ruleEngine.ClearExternalLists();
            _ruleEngine.LoadExternalList("CanonicalAlgorithmsList",_algorithmsService.GetCanonicalAlgorithms());
            _ruleEngine.LoadExternalList("CanonicalAlgorithmsAndIdList", _algorithmsService.GetCanonicalAlgorithmsAndIds());
            _ruleEngine.LoadExternalList("SecurityFunctionsAbbrevList",
                                    _algorithmsService.GetSecurityFunctionsInternal());
            _ruleEngine.LoadExternalList("SecurityFunctionsAbbrevAndIdList",
                        _algorithmsService.GetSecurityFunctionsInternalAndIds());
        }

        public List<MisRuleItemResult> ValidateRules()
        {
            List<MisRuleItemResult> resultList = new List<MisRuleItemResult>();
            foreach (MisRuleItem item in _ruleItemList)
            {
                MisRuleSystem.MisRuleResult appliesResult;
                if (item.RuleApplies != null)
                    appliesResult = _ruleEngine.EvaluateRule(item.RuleApplies);
                else
                {
                    // An item without an applicability rule counts as applicable.
                    appliesResult = new MisRuleSystem.MisRuleResult(true);
                }
                if (appliesResult.Passed == false)
                {
                    // A not-applicable item is recorded with the pass flag true and its rule never
                    // evaluated, so ToString shows "N/A: " followed by the title and this suffix.
                    resultList.Add(new MisRuleItemResult(item, false, true, "", " - Rule Not Applicable"));
                    continue;
                }

                MisRuleSystem.MisRuleResult result = _ruleEngine.EvaluateRule(item.Rule);


                // The engine's FailReason becomes the title suffix after a space.
                resultList.Add(new MisRuleItemResult(item, true, result.Passed, "", result.FailReason));
            }
            return resultList;
        }

        public string TestRule(MisRuleItem ruleItem)
        {
            // The engine is given a new empty Module, replacing the one passed to SetModule.
            CmvpModule.Module module = new CmvpModule.Module();
            _ruleEngine.SetModule(module);
            if (ruleItem.RuleApplies != null)
            {
                _ruleEngine.EvaluateRule(ruleItem.RuleApplies);
            }
            _ruleEngine.EvaluateRule(ruleItem.Rule);
            // Both evaluation results are discarded; reaching this line returns "Passed".
            return "Passed";
        }
        public List<string> ValidateRulesStr()
        {
            List<string> resultStrs = new List<string>();
            foreach (MisRuleItemResult result in ValidateRules())
            {
                resultStrs.Add(result.ToString());
            }
            return resultStrs;
        }
    }
}
