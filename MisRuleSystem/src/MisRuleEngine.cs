/*
 * Evaluates trees of MisRule nodes against a Module and returns a MisRuleResult that says whether
 * the rule passed and, on failure, why. Operator nodes combine their children with AND, OR, NOT
 * and IF. Leaf nodes turn their RuleValueList strings into values in one of three ways: literals
 * marked "String>" or "StringList>", named lists marked "ExternalList>" and loaded beforehand with
 * LoadExternalList, or Dynamic LINQ expressions compiled at evaluation time over a parameter named
 * curModule. SetModule and any LoadExternalList calls must come before evaluation, because
 * expressions run against the stored module and an external lookup throws if its name is not
 * loaded. TestRule checks a tree's shape without running any expression.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

using CmvpModule;

namespace MisRuleSystem
{
    public class MisRuleEngine
    {
        /// <summary>
        /// Passed as the curModule argument to every compiled expression; it stays unset until
        /// SetModule is called.
        /// </summary>
        private Module _module;
        /// <summary>
        /// Named lists read by "ExternalList&gt;Name" values; the key is the text after the first
        /// "&gt;".
        /// </summary>
        private Dictionary<string,List<string>> _externalListSet;
        public MisRuleEngine()
        {
            _externalListSet = new Dictionary<string, List<string>>();
        }

        public void SetModule(Module module)
        {
            _module = module;
        }

        /// <summary>
        /// Wraps one expression text, which must yield a bool over curModule, in a DirectRule node
        /// so it runs through the same path as a loaded tree.
        /// </summary>
        public MisRuleResult EvaluateDirectRule(string misRuleText)
        {
            var directRule = new MisRule();
            directRule.RuleType = "DirectRule";
            directRule.RuleValueList = new List<string>() { misRuleText };

            return EvaluateRule(directRule);
        }

        public void LoadExternalList(string listName, List<string> externalList)
        {
            // Dictionary.Add throws on a name already present, so reloading a name needs
            // ClearExternalLists first.
            _externalListSet.Add(listName, externalList);
        }

        /// <summary>
        /// Drops every loaded name so lists can be loaded again; the list objects themselves are
        /// left as they are.
        /// </summary>
        public void ClearExternalLists()
        {
            _externalListSet.Clear();
        }

        public MisRuleResult EvaluateRule(MisRule misRule)
        {
            return EvalRule(misRule);
        }

        /// <summary>
        /// Dispatches on RuleType; for Operator nodes the operator name is the first entry of
        /// RuleValueList, and an empty list makes First() throw.
        /// </summary>
        private MisRuleResult EvalRule(MisRule curRule)
        {
            switch (curRule.RuleType)
            {
                case "Operator":
                    switch (curRule.RuleValueList.First())
                    {
                        case "AND":
                            // AND stops at the first failing child and returns that child's own
                            // result, so its FailReason reaches the caller; a node with no
                            // children passes.
                            foreach (var childRule in curRule.ChildRuleList)
                            {
                                var testChild = this.EvalRule(childRule);
                                if (testChild.Passed == false)
                                    return testChild;
                            }
                            return new MisRuleResult(true, "");

                        case "OR":
                            // OR stops at the first passing child; the children's failure reasons
                            // are dropped, and a node whose children all fail, or that has none,
                            // reports "All Failed".
                            foreach (var childRule in curRule.ChildRuleList)
                            {
                                if (EvalRule(childRule).Passed)
                                    return new MisRuleResult(true, "");
                            }
                            return new MisRuleResult(false, "All Failed");

                        case "NOT":
                            // NOT looks only at the first child; any further children are ignored.
                            if (EvalRule(curRule.ChildRuleList.First()).Passed)
                                return new MisRuleResult(false, "Not: " + curRule.ToString());
                            else
                                return new MisRuleResult(true, "");

                        case "IF":
                            // IF needs at least three children in condition, then, else order;
                            // only the chosen branch is evaluated, and its result is returned
                            // unchanged.
                            var ifRule = curRule.ChildRuleList.ElementAt(0);
                            var thenRule = curRule.ChildRuleList.ElementAt(1);
                            var elseRule = curRule.ChildRuleList.ElementAt(2);
                            if (EvalRule(ifRule).Passed)
                                return EvalRule(thenRule);
                            else
                                return EvalRule(elseRule);

                        default:
                            throw new Exception("Invalid Rule Type: " + curRule.RuleValueList.First());
                    }

                case "DirectRule":
                    return this.RunDirectRule(curRule.RuleValueList.First());

                case "LookupRule":
                    // Lookup-style rules receive the whole value list because its positions carry
                    // meaning: search item, list, then optional extra entries.
                    return this.RunLookupRule(curRule.RuleValueList);

                case "ListLookupRule":
                    return this.RunListLookupRule(curRule.RuleValueList);

                case "UniqueEntriesRule":
                    return this.RunUniqueEntriesRule(curRule.RuleValueList);

                default:
                    throw new Exception("Invalid Rule Type: " + curRule.RuleType);
            }

        }

        /// <summary>
        /// Checks rule types, operator names and prefixed values recursively without evaluating
        /// anything, and returns messages; with logAll it also adds "Valid ..." lines to the same
        /// list, so a non-empty result is not by itself an error.
        /// </summary>
        public List<string> TestRule(MisRule curRule, bool logAll, string indentText="")
        {
            var errorList = new List<string>();

            var validRuleTypes = new List<string>();
            validRuleTypes.Add("Operator");
            validRuleTypes.Add("DirectRule");
            validRuleTypes.Add("LookupRule");
            validRuleTypes.Add("ListLookupRule");
            validRuleTypes.Add("UniqueEntriesRule");
            // An invalid type returns at once, so the children of that node are not checked.
            if (!validRuleTypes.Contains(curRule.RuleType))
            {
                errorList.Add($"Invalid Rule Type: {curRule.RuleType}");
                return errorList;
            }

            if (logAll) errorList.Add($"Valid Rule Type: {curRule.RuleType}");

            var validOperatorList = new List<string>();
            validOperatorList.Add("AND");
            validOperatorList.Add("OR");
            validOperatorList.Add("NOT");
            validOperatorList.Add("IF");
            if (curRule.RuleType.Equals("Operator"))
            {
                var operatorText = curRule.RuleValueList.First();
                if (!validOperatorList.Contains(operatorText))
                {
                    errorList.Add($"Invalid Operator: {operatorText}");
                    return errorList;
                }
                if (logAll) errorList.Add($"Valid Operator: {operatorText}");

                // Each child is tested recursively and its messages are appended in tree order.
                foreach (var childRule in curRule.ChildRuleList)
                {
                    errorList.AddRange(TestRule(childRule, logAll, indentText + "   "));
                }
            }
            else
            {
                // Non-operator nodes are checked value by value through TestRuleValue.
                foreach (var ruleText in curRule.RuleValueList)
                {
                    errorList.AddRange(TestRuleValue(ruleText, logAll, indentText + "---"));
                }
            }

            return errorList;
        }

        /// <summary>
        /// Only prefixed values are checked; a plain expression string yields no message because it
        /// is not parsed here. ExternalList names are checked against a fixed set of four names,
        /// not against what has been loaded with LoadExternalList.
        /// </summary>
        private List<string> TestRuleValue(string ruleText, bool logAll, string indentText)
        {
            var errorList = new List<string>();

            if (ruleText.StartsWith("String>"))
            {
                if (logAll) errorList.Add($"Valid String> Rule");
                return errorList;
            }

            if (ruleText.StartsWith("StringList>"))
            {
                if (logAll) errorList.Add($"Valid StringList> Rule");
                return errorList;
            }

            if (ruleText.StartsWith("ExternalList>"))
            {
                var validExternalLists = new List<string>();
                validExternalLists.Add("CanonicalAlgorithmsList");
                validExternalLists.Add("CanonicalAlgorithmsAndIdList");
                validExternalLists.Add("SecurityFunctionsAbbrevList");
                validExternalLists.Add("SecurityFunctionsAbbrevAndIdList");
                // The text after the first ">" is the list name, so
                // "ExternalList>CanonicalAlgorithmsList" gives "CanonicalAlgorithmsList".
                var listText = ruleText.Substring(ruleText.IndexOf(">") + 1);
                if (!validExternalLists.Contains(listText))
                {
                    errorList.Add($"Invalid External List: {listText}");
                    return errorList;
                }
                if (logAll) errorList.Add($"Valid ExternalList> Rule");
                return errorList;
            }

            return errorList;
        }

        /// <summary>
        /// Parses ruleText as the body of a lambda that takes one Module named curModule and
        /// returns T, compiles it, and invokes it with the stored module; each stage rethrows as a
        /// plain Exception naming the stage and the rule text.
        /// </summary>
        private T GetDataRule<T>(string ruleText)
        {
            var param = Expression.Parameter(typeof(Module), "curModule");

            LambdaExpression expr = null;
            try
            {
                expr = DynamicExpressionParser.ParseLambda(new[] { param }, typeof(T), ruleText);
            }
            catch (Exception)
            {
                throw new Exception("Unable to parse rule: " + ruleText);
            }

            Delegate curDelegate = null;
            try
            {
                curDelegate = expr.Compile();
            }
            catch (Exception)
            {
                throw new Exception("Unable to compile rule: " + ruleText);
            }

            try
            {
                return (T)curDelegate.DynamicInvoke(_module);
            }
            catch (Exception)
            {
                throw new Exception("Unable to invoke rule: " + ruleText);
            }
        }

        /// <summary>
        /// Runs the same three stages as GetDataRule with the result type fixed to
        /// List&lt;string&gt;, except that an invoke failure also carries the caught exception's
        /// message.
        /// </summary>
        private List<string> GetDataListRule(string ruleText)
        {
            var param = Expression.Parameter(typeof(Module), "curModule");

            LambdaExpression expr = null;
            try
            {
                expr = DynamicExpressionParser.ParseLambda(new[] { param }, typeof(List<string>), ruleText);
            }
            catch (Exception)
            {
                throw new Exception("Unable to parse rule: " + ruleText);
            }

            Delegate curDelegate = null;
            try
            {
                curDelegate = expr.Compile();
            }
            catch (Exception)
            {
                throw new Exception("Unable to compile rule: " + ruleText);
            }

            try
            {
                return (List<string>)curDelegate.DynamicInvoke(_module);
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to invoke rule: " + ruleText + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Resolves a list value from one of three forms: a literal "StringList&gt;a,b", a loaded
        /// "ExternalList&gt;Name", or an expression that yields List&lt;string&gt;.
        /// </summary>
        private List<string> GetStringList(string ruleText)
        {
            if (ruleText.StartsWith("StringList>"))
            {
                // Splits on "," with no trimming, so "StringList>a, b" gives "a" and " b".
                return ruleText.Substring(ruleText.IndexOf(">") + 1).Split(",").ToList();
            }
            else if (ruleText.StartsWith("ExternalList>"))
            {
                var listText = ruleText.Substring(ruleText.IndexOf(">") + 1);

                if (!_externalListSet.ContainsKey(listText))
                    throw new Exception("External List Not Loaded: " + listText);

                // The stored list itself is returned, not a copy; callers that add entries copy it
                // first, so the loaded list stays the same for every later rule.
                return _externalListSet[listText];
            }
            else
            {
                return this.GetDataListRule(ruleText);
            }
        }

        /// <summary>
        /// "String&gt;" text is taken literally; anything else must be an expression that returns a
        /// string.
        /// </summary>
        private string GetStringData(string ruleText)
        {
            if (ruleText.StartsWith("String>"))
            {
                return ruleText.Substring(ruleText.IndexOf(">") + 1);
            }
            else
            {
                return this.GetDataRule<string>(ruleText);
            }
        }

        private MisRuleResult RunDirectRule(string ruleText)
        {
            // DirectRule failures carry an empty FailReason.
            if (this.GetDataRule<bool>(ruleText))
                return new MisRuleResult(true, "");
            else
                return new MisRuleResult(false, "");
        }

        /// <summary>
        /// Expects the list expression first and a property name second, and reports each value
        /// that occurs more than once.
        /// </summary>
        private MisRuleResult RunUniqueEntriesRule(List<string> ruleTextList)
        {
            var listRule = ruleTextList.First();
            var propRule = ruleTextList.ElementAt(1);

            // For list text L and property P this builds "L.Select(x=>x.P).ToList()", so L must be
            // an expression over curModule whose items have P.
            var rule = $"{listRule}.Select(x=>x.{propRule}).ToList()";
            var valueList = this.GetDataListRule(rule);

            var dupList = new List<string>();
            var hashSet = new HashSet<string>();
            foreach (var value in valueList)
            {
                // HashSet.Add returns false on a repeat, so for values a, b, a, a the list
                // collects a twice, and Distinct in the reason then gives "(a)".
                if (!hashSet.Add(value))
                    dupList.Add(value);
            }

            if (dupList.Count() == 0)
                return new MisRuleResult(true, "");
            else
                return new MisRuleResult(false, "(" + string.Join(",", dupList.Distinct())  + ")");
        }

        /// <summary>
        /// Passes when the single search value is in the resolved list or among the entries from
        /// position 2 on; on failure the reason is the search value itself.
        /// </summary>
        private MisRuleResult RunLookupRule(List<string> ruleTextList)
        {
            var searchRule = ruleTextList.First();
            var listRule = ruleTextList.ElementAt(1);
            var extraList = new List<string>();
            // For example, the values "String>AES", "StringList>DES,RSA" and "AES" give the search
            // list DES, RSA, AES, and the rule passes.
            if (ruleTextList.Count() > 2)
            {
                for (int i=2; i<ruleTextList.Count(); i++)
                    extraList.Add(ruleTextList.ElementAt(i));
            }
            
            var searchString = this.GetStringData(searchRule);
            var searchList = new List<string>(this.GetStringList(listRule));
            // The extra entries go onto this rule's own copy, never onto a shared external list.
            searchList.AddRange(extraList);

            // List.Contains compares strings ordinally, so case and surrounding spaces must match
            // exactly.
            if (searchList.Contains(searchString))
                return new MisRuleResult(true, "");
            else
                return new MisRuleResult(false, searchString);
        }

        /// <summary>
        /// Works like RunLookupRule, but the first value is itself a list. Every entry missing from
        /// the data list is reported, repeats included, so "StringList&gt;A,B,B" checked against
        /// "StringList&gt;A" fails with "(B,B)".
        /// </summary>
        private MisRuleResult RunListLookupRule(List<string> ruleTextList)
        {
            var searchRule = ruleTextList.First();
            var listRule = ruleTextList.ElementAt(1);
            var extraList = new List<string>();
            if (ruleTextList.Count() > 2)
            {
                for (int i = 2; i < ruleTextList.Count(); i++)
                    extraList.Add(ruleTextList.ElementAt(i));
            }

            var failList = new List<string>();
            // The search list is only read, so it is not copied.
            var searchList = this.GetStringList(searchRule);
            var dataList = new List<string>(this.GetStringList(listRule));
            // Appending to this rule's own copy leaves a shared external list as it was loaded.
            dataList.AddRange(extraList);
            foreach (var entry in searchList)
            {
                if (!dataList.Contains(entry))
                    failList.Add(entry);
            }

            if (failList.Count == 0)
                return new MisRuleResult(true, "");
            else
                return new MisRuleResult(false, "(" + string.Join(",", failList) + ")");
        }
    }

    /// <summary>
    /// Holds the outcome of one evaluation; FailReason is empty on a pass and may also be empty on
    /// a failure, as DirectRule failures are.
    /// </summary>
    public class MisRuleResult
    {
        public MisRuleResult(bool passed, string failReason = "")
        {
            this.Passed = passed;
            this.FailReason = failReason;
        }

        public bool Passed { get; set; }
        public string FailReason { get; set; }
    }
}
