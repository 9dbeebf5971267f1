/*
 * Evaluates each MisRuleEngine rule type against a small module built in code, with only
 * CanonicalAlgorithmsList loaded. A rule value is either an expression over curModule or a
 * prefixed literal: "String>" for one value, "StringList>" for a comma-separated list, and
 * "ExternalList>" for a loaded list. Values after the list are extra accepted entries that apply
 * to that rule alone. Operators take their operands from ChildRuleList. TestRule checks rule
 * structure without a module, while EvaluateRule and EvaluateDirectRule need SetModule and the
 * lists a rule names.
 */
using CavpCertSystem;
using CmvpModule;
using MisRuleSystem;

namespace Tests;

public class MisRuleEngineTests
{
    static MisRule Rule(string type, params string[] values) =>
        new MisRule { RuleType = type, RuleValueList = values.ToList(), ChildRuleList = new List<MisRule>() };

    /// <summary>
    /// The operator keyword is the operator rule's only value, and its children are the operands in
    /// order.
    /// </summary>
    static MisRule Op(string op, params MisRule[] children) =>
        new MisRule { RuleType = "Operator", RuleValueList = new List<string> { op }, ChildRuleList = children.ToList() };

    static MisRuleEngine Engine()
    {
        var module = new Module();
        module.ModuleInfo.Name = "Crypto Lib";
        module.ModuleInfo.Embodiment = "Multi-chip standalone";
        module.CavpCertSet.CavpOeAlgoList.Add(new CavpOeAlgo { AlgoDisplayName = "AES-CBC" });
        module.CavpCertSet.CavpImplAlgoList.Add(new CavpImplAlgo { AlgoDisplayName = "AES-CBC" });
        // HMAC-SHA2-256 is in the implementation list but not in the canonical list, which makes
        // the lookup rules fail. The repeated "User" role is there for the uniqueness check.
        module.CavpCertSet.CavpImplAlgoList.Add(new CavpImplAlgo { AlgoDisplayName = "HMAC-SHA2-256" });
        module.RoleList.Add(new Role { Name = "Crypto Officer" });
        module.RoleList.Add(new Role { Name = "User" });
        module.RoleList.Add(new Role { Name = "User" });
        var engine = new MisRuleEngine();
        engine.SetModule(module);
        // Only this list is loaded, so a rule naming SecurityFunctionsAbbrevList fails with
        // "External List Not Loaded".
        engine.LoadExternalList("CanonicalAlgorithmsList", new List<string> { "AES-CBC", "SHA2-256" });
        return engine;
    }

    [Fact]
    public void DirectRuleEvaluatesExpressionsOnCurModule()
    {
        var engine = Engine();
        Assert.True(engine.EvaluateDirectRule("curModule.ModuleInfo.Name == \"Crypto Lib\"").Passed);
        // The module has 3 roles, so "> 3" is false.
        Assert.False(engine.EvaluateDirectRule("curModule.RoleList.Count > 3").Passed);
        // A method of a [DynamicLinqType] class
        Assert.True(engine.EvaluateDirectRule("curModule.CavpCertSet.AlgoExists(\"AES-CBC\")").Passed);
        // No security levels were set, so the all-sections check fails.
        Assert.False(engine.EvaluateDirectRule("curModule.SecurityLevelInfo.AllSectionsPresentCheck()").Passed);
    }

    [Fact]
    public void LookupRuleFindsValueInStringOrExternalListWithExtras()
    {
        var engine = Engine();
        Assert.True(engine.EvaluateRule(Rule("LookupRule", "String>b", "StringList>a,b,c")).Passed);
        // The first value can be an expression. Its result, "Multi-chip standalone", is looked up
        // in the string list.
        Assert.True(engine.EvaluateRule(Rule("LookupRule", "curModule.ModuleInfo.Embodiment", "StringList>Single-chip,Multi-chip standalone")).Passed);
        var failed = engine.EvaluateRule(Rule("LookupRule", "String>HMAC-SHA2-256", "ExternalList>CanonicalAlgorithmsList"));
        Assert.False(failed.Passed);
        // For a single-value lookup, FailReason is the value that was not found.
        Assert.Equal("HMAC-SHA2-256", failed.FailReason);
        // An extra entry is accepted for this rule only: the next rule does not see it.
        Assert.True(engine.EvaluateRule(Rule("LookupRule", "String>HMAC-SHA2-256", "ExternalList>CanonicalAlgorithmsList", "HMAC-SHA2-256")).Passed);
        Assert.False(engine.EvaluateRule(Rule("LookupRule", "String>HMAC-SHA2-256", "ExternalList>CanonicalAlgorithmsList")).Passed);
    }

    [Fact]
    public void ListLookupRuleReportsEntriesMissingFromTheList()
    {
        var engine = Engine();
        var listRule = "curModule.CavpCertSet.CavpImplAlgoList.Select(x => x.AlgoDisplayName).ToList()";
        var failed = engine.EvaluateRule(Rule("ListLookupRule", listRule, "ExternalList>CanonicalAlgorithmsList"));
        Assert.False(failed.Passed);
        // FailReason lists each missing entry inside parentheses. Here AES-CBC is in the canonical
        // list, so only HMAC-SHA2-256 is listed.
        Assert.Equal("(HMAC-SHA2-256)", failed.FailReason);
        Assert.True(engine.EvaluateRule(Rule("ListLookupRule", listRule, "ExternalList>CanonicalAlgorithmsList", "HMAC-SHA2-256")).Passed);
        Assert.False(engine.EvaluateRule(Rule("ListLookupRule", listRule, "ExternalList>CanonicalAlgorithmsList")).Passed);
        // Order does not matter, and entries of the lookup list that the first list does not use,
        // such as z, do not cause a failure.
        Assert.True(engine.EvaluateRule(Rule("ListLookupRule", "StringList>x,y", "StringList>y,x,z")).Passed);
    }

    [Fact]
    public void UniqueEntriesRuleNamesDuplicates()
    {
        var engine = Engine();
        // The second value names the property compared. The two "User" roles are reported as a
        // single "(User)".
        var failed = engine.EvaluateRule(Rule("UniqueEntriesRule", "curModule.RoleList", "Name"));
        Assert.False(failed.Passed);
        Assert.Equal("(User)", failed.FailReason);
        Assert.True(engine.EvaluateRule(Rule("UniqueEntriesRule", "curModule.CavpCertSet.CavpImplAlgoList", "AlgoDisplayName")).Passed);
    }

    [Fact]
    public void OperatorsCombineChildRules()
    {
        var engine = Engine();
        var yes = Rule("DirectRule", "true");
        var no = Rule("LookupRule", "String>q", "StringList>a");

        Assert.True(engine.EvaluateRule(Op("AND", yes, yes)).Passed);
        var and = engine.EvaluateRule(Op("AND", yes, no));
        Assert.False(and.Passed);
        // A failed AND reports the FailReason of its failing child, here the value "q".
        Assert.Equal("q", and.FailReason);

        Assert.True(engine.EvaluateRule(Op("OR", no, yes)).Passed);
        Assert.Equal("All Failed", engine.EvaluateRule(Op("OR", no, no)).FailReason);

        Assert.True(engine.EvaluateRule(Op("NOT", no)).Passed);
        Assert.False(engine.EvaluateRule(Op("NOT", yes)).Passed);

        // IF uses its first child as the condition and evaluates the second child when it passes
        // or the third when it fails. IF(no, yes, no) therefore gives the result of no.
        Assert.True(engine.EvaluateRule(Op("IF", yes, yes, no)).Passed);
        Assert.False(engine.EvaluateRule(Op("IF", no, yes, no)).Passed);
    }

    [Fact]
    public void TestRuleChecksStructureOnly()
    {
        // The engine has no module and no loaded lists: DirectRule text is not parsed, and
        // external list names are checked against known names.
        var engine = new MisRuleEngine();
        var good = Op("AND", Rule("LookupRule", "String>a", "ExternalList>SecurityFunctionsAbbrevList"), Rule("DirectRule", "not parsed here ("));
        Assert.Empty(engine.TestRule(good, false));
        // With the second argument true, TestRule also reports the parts that are valid. With
        // false, it reports only problems.
        Assert.Contains("Valid Operator: AND", engine.TestRule(good, true));
        Assert.Equal(new[] { "Invalid Rule Type: Bogus" }, engine.TestRule(Rule("Bogus", "x"), false));
        Assert.Equal(new[] { "Invalid Operator: XOR" }, engine.TestRule(Op("XOR"), false));
        Assert.Equal(new[] { "Invalid External List: Nope" }, engine.TestRule(Op("NOT", Rule("LookupRule", "String>a", "ExternalList>Nope")), false));
    }

    [Fact]
    public void ErrorPathsThrow()
    {
        var engine = Engine();
        Assert.Equal("Invalid Rule Type: Bogus", Assert.Throws<Exception>(() => engine.EvaluateRule(Rule("Bogus", "x"))).Message);
        // Evaluation reports an unknown operator as "Invalid Rule Type", while TestRule reports
        // the same rule as "Invalid Operator".
        Assert.Equal("Invalid Rule Type: XOR", Assert.Throws<Exception>(() => engine.EvaluateRule(Op("XOR"))).Message);
        Assert.StartsWith("Unable to parse rule", Assert.Throws<Exception>(() => engine.EvaluateDirectRule("curModule.NoSuchMember == 1")).Message);
        Assert.Equal("External List Not Loaded: SecurityFunctionsAbbrevList",
            Assert.Throws<Exception>(() => engine.EvaluateRule(Rule("LookupRule", "String>a", "ExternalList>SecurityFunctionsAbbrevList"))).Message);
    }
}
