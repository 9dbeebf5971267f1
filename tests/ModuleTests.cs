/*
 * Tests the module side of the program through a Window, which wires the services on a temporary
 * folder. Each test writes a module file with PutModule and reads it with ReadModule, usually
 * followed by LoadAndUpgradeModule through Window.Load. It then checks schema verification, rule
 * validation, id checking, saving or name lookup on the result. The tests call ReadModule before
 * the calls that work on the module last read, such as GetVersionFromJson, GetModuleAsJsonString
 * and LoadAndUpgradeModule. WithChange and VerifyRules are shared helpers: WithChange derives
 * faulty variants from good.json, so a test states only the fields it breaks.
 */
using System.Text.Json.Nodes;
using CmvpModule;
using RuleValidateSystem;

namespace Tests;

public class ModuleTests
{
    /// <summary>
    /// Parses a sample into a mutable JsonNode tree, lets the caller edit it in place and
    /// serializes the result. The sample file itself is never written, so each call starts again
    /// from the same data.
    /// </summary>
    static string WithChange(string file, Action<JsonNode> change)
    {
        var node = JsonNode.Parse(Window.Data(file))!;
        change(node);
        return node.ToJsonString();
    }

    [Fact]
    public void SelectModuleGivesNameAndSchemaVersion()
    {
        var window = new Window();
        window.PutModule("good", Window.Data("good.json"));
        // This text has labInfo but no schemaVersion property, so GetVersionFromJson is expected
        // to return the text "Not Found in Schema" rather than throw.
        window.PutModule("noversion", "{\"labInfo\": {}}");
        window.ModuleService.ReadModule("good");
        Assert.Equal("good", window.ModuleService.GetName());
        Assert.Equal("2.8.4", window.ModuleService.GetVersionFromJson());
        window.ModuleService.ReadModule("noversion");
        Assert.Equal("Not Found in Schema", window.ModuleService.GetVersionFromJson());
        // A name with no file behind it makes ReadModule throw with a fixed message; Assert.Throws
        // demands the exact type Exception, not a subclass.
        Assert.Equal("Error reading module from provider", Assert.Throws<Exception>(() => window.ModuleService.ReadModule("missing")).Message);
    }

    [Fact]
    public void VerifySchemaReportsEachFaultWithItsPlace()
    {
        var window = new Window();
        // The schema comes from the resource group SchemaMis; the unchanged sample must give no
        // report lines.
        string schema = window.ResourceProvider.GetResourceDataAllString("SchemaMis");
        window.PutModule("good", Window.Data("good.json"));
        window.ModuleService.ReadModule("good");
        Assert.Empty(window.SchemaVerify.VerifyAgainstSchema(schema, window.ModuleService.GetModuleAsJsonString()));

        // Two independent faults: a required top-level property is removed and overallLevel
        // becomes the string "1". So exactly two report lines are expected.
        window.PutModule("bad", WithChange("good.json", m => { m.AsObject().Remove("moduleInfo"); m["securityLevelInfo"]!["overallLevel"] = "1"; }));
        window.ModuleService.ReadModule("bad");
        var lines = window.SchemaVerify.VerifyAgainstSchema(schema, window.ModuleService.GetModuleAsJsonString());
        Assert.Equal(2, lines.Count);
        Assert.Contains(lines, l => l.Contains("required") && l.Contains("moduleInfo"));
        // The expected text is copied verbatim from the report format; Contains matches a
        // substring, so the details after "type:" are not checked.
        Assert.Contains(lines, l => l.Contains("Intance Loc: /securityLevelInfo/overallLevel - type:"));
    }

    [Fact]
    public void LoadAndUpgradeConvertsThe283Layout()
    {
        var window = new Window();
        window.PutModule("old", Window.Data("old_2_8_3.json"));
        // old_2_8_3.json is in the 2.8.3 layout; Load reads it and upgrades it to 2.8.4 before the
        // fields are checked.
        var module = window.Load("old");

        Assert.Equal("2.8.4", module.SchemaVersion);
        // Each implementation must end with exactly one sfType entry, since Single throws on zero
        // or several. The id and abbreviation pairs are compared in order, so the upgrade has to
        // keep the list order.
        Assert.Equal(new[] { (2, "BC-Auth"), (4, "MAC") }, module.SecFunImplList.Select(x => (x.SfTypeList.Single().SfId, x.SfTypeList.Single().SfAbbrev)));
        Assert.Equal("", module.SecFunImplList[0].Description);              // null to ""
        Assert.Equal("0123", module.LabInfo.LabCode);                        // labId
        Assert.Equal(new[] { "1.0.0", "1.0.1" }, module.OpEnvSwFwHyTestedList[0].SwFwVersionList);
        Assert.Empty(module.EsvCertList);                                    // "esvCertList": null
        Assert.Equal("", module.SspInputOutputList[0].RelatedSFI);           // "relatedSFI": [],
        Assert.Equal(2, module.ModuleInfo.CommentsRound);                    // "2"
        Assert.Equal(1, module.SecurityLevelInfo.OverallLevel);
        Assert.False(module.ModuleInfo.Itar);                                // 0
        Assert.True(module.ModuleInfo.AddToMipList);                         // 1
        Assert.Equal(new[] { "BC-Auth", "SHA", "MAC" }, module.CavpCertSet.SecurityFunctionList.Select(x => x.SfAbbrev));

        // An array in another form than the text replacement knows is read as "" too.
        window.PutModule("old2", Window.Data("old_2_8_3.json").Replace("\"relatedSFI\": [],", "\"relatedSFI\": [\"x\"],"));
        Assert.Equal("", window.Load("old2").SspInputOutputList[0].RelatedSFI);

        // A file already in the current layout goes through the same Load and keeps its values.
        window.PutModule("good", Window.Data("good.json"));
        var current = window.Load("good");
        Assert.Equal(4, current.SecFunImplList[1].SfTypeList.Single().SfId);
        Assert.Equal(2, current.SecFunImplList[1].AlgorithmList.Count);
        // IsModuleLoaded turns true only after a successful upgrade; the failing case below checks
        // that it stays false.
        Assert.True(window.ModuleService.IsModuleLoaded);

        // A newer schema version in the current layout is read as the current layout.
        window.PutModule("newer", Window.Data("good.json").Replace("\"2.8.4\"", "\"2.8.5\""));
        Assert.Equal(4, window.Load("newer").SecFunImplList[1].SfTypeList.Single().SfId);
    }

    [Fact]
    public void LoadAndUpgradeMergesCertificateCapabilities()
    {
        var window = new Window();
        window.PutModule("good", Window.Data("good.json"));
        // With no capability file beside the module, the first implemented algorithm has an empty
        // properties list.
        Assert.Empty(window.Load("good").CavpCertSet.CavpImplAlgoList[0].PropertiesList);

        // The capability file is named after the module with the suffix _certcaps.json in the
        // module folder; writing it makes the next Load merge its capabilities.
        File.WriteAllText(Path.Combine(window.Dir, "good_certcaps.json"), Window.Data("certcaps.json"));
        var algos = window.Load("good").CavpCertSet.CavpImplAlgoList;
        var gcm = algos.Single(x => x.AlgoDisplayName == "AES-GCM");
        // The Capabilities and Properties groups and the Direction node whose children share its
        // id are flattened; Key Length 256 comes twice and is added once.
        Assert.Equal(new[] { "Direction:Encrypt", "Direction:Decrypt", "Key Length:256", "IV Generation:Internal", "Key Length:128" },
            gcm.PropertiesList.Select(x => x.Name + ":" + x.PropertyValue));
        // IV Mode stays nested under IV Generation instead of being flattened into the top list.
        Assert.Equal("IV Mode", gcm.PropertiesList[3].ChildPropList.Single().Name);
        // PropertiesListStr groups values by property name, one line per name joined with
        // Environment.NewLine. Values are listed sorted, Decrypt before Encrypt and 128 before
        // 256, unlike PropertiesList's order. StartsWith leaves any further lines unchecked.
        Assert.StartsWith("Direction - Decrypt, Encrypt" + Environment.NewLine + "Key Length - 128, 256", gcm.PropertiesListStr);
        // SHA2-256's capability is for another certificate.
        Assert.Empty(algos.Single(x => x.AlgoDisplayName == "SHA2-256").PropertiesList);

        // A capability without a value, then one with a value and the same id.
        File.WriteAllText(Path.Combine(window.Dir, "good_certcaps.json"), Window.Data("certcaps.json").Replace("\"8.2.1\", \"childCapabilities\": []}",
            "null, \"childCapabilities\": []}, {\"propertyId\": 103, \"propertyDisplayName\": \"IV Mode\", \"capabilityValue\": \"8.2.1\"}"));
        // The replacement sets IV Mode's value to null and adds a second IV Mode child with id 103
        // and value 8.2.1. Both children are expected to be kept.
        var gcmProps = window.Load("good").CavpCertSet.CavpImplAlgoList.Single(x => x.AlgoDisplayName == "AES-GCM").PropertiesList;
        Assert.Equal(new[] { null, "8.2.1" }, gcmProps[3].ChildPropList.Select(x => x.PropertyValue));
        // Contains uses the item type's equality; the test expects it to find the item even though
        // a nested value is null.
        Assert.True(gcmProps.Contains(gcmProps[3]));
    }

    [Fact]
    public void LoadAndUpgradeRejectsInvalidJsonAndMissingSchemaVersion()
    {
        var window = new Window();
        window.PutModule("broken", "{\"schemaVersion\": \"2.8.4\", ");
        // Truncated JSON makes ReadModule fail; ThrowsAny accepts any exception type here.
        Assert.ThrowsAny<Exception>(() => window.ModuleService.ReadModule("broken"));
        // The upgrade that follows the failed read throws with the fixed upgrade message.
        Assert.Equal("Error upgrading module to current schema", Assert.Throws<Exception>(() => window.ModuleService.LoadAndUpgradeModule()).Message);
        window.PutModule("noversion", "{\"labInfo\": {}}");
        // Text without schemaVersion reads without error, as in the first test, but the upgrade
        // fails with the same message.
        Assert.Equal("Error upgrading module to current schema", Assert.Throws<Exception>(() => window.Load("noversion")).Message);
        Assert.False(window.ModuleService.IsModuleLoaded);
    }

    /// <summary>
    /// Reloads the rule list from the ValidationRuleList resource on every call, so one window can
    /// validate several modules in turn. The list and the module are set before ValidateRules runs.
    /// </summary>
    List<MisRuleItemResult> VerifyRules(Window window, Module module)
    {
        window.RuleValidate.SetRuleList(window.ResourceProvider.GetResourceDataMainList("ValidationRuleList").ToString());
        window.RuleValidate.SetModule(module);
        return window.RuleValidate.ValidateRules();
    }

    [Fact]
    public void VerifyRulesPassesAGoodModuleAndNamesTheFaults()
    {
        var window = new Window();
        window.PutModule("good", Window.Data("good.json"));
        var results = VerifyRules(window, window.Load("good"));
        // The shipped rule list yields nine results; each must both apply and pass, and
        // r.ToString() becomes the assertion message on failure.
        Assert.Equal(9, results.Count);
        Assert.All(results, r => Assert.True(r.Result && r.RuleAppliesResult, r.ToString()));
        // ValidateRulesStr is read after ValidateRules; each of its lines must start with "Passed:
        // ".
        Assert.All(window.RuleValidate.ValidateRulesStr(), s => Assert.StartsWith("Passed: ", s));

        // Nine edits to the sample produce the eight failures listed below; two of the renames
        // reuse a name another entry already holds.
        window.PutModule("bad", WithChange("good.json", m =>
        {
            m["moduleInfo"]!["name"] = "AES-GCM";
            m["moduleInfo"]!["embodiment"] = "Multi-chip standalone";
            m["supplementalSettingList"]![0]!["setting"] = true;
            m["securityLevelInfo"]!["secLevels"]![0]!["level"] = 2;
            m["cavpCertSet"]!["cavpImplAlgoList"]![1]!["algoDisplayName"] = "SHA-256";
            m["secFunImplList"]![1]!["sfTypeList"]![0]!["sfAbbrev"] = "HMAC";
            m["secFunImplList"]![1]!["name"] = "AES-GCM Encryption";
            m["roleList"]![1]!["name"] = "Crypto Officer";
            m["opEnvSwFwHyTestedList"] = new JsonArray();
        }));
        // Only failed results are kept, as text, so the rules that still pass do not affect the
        // comparison.
        var failed = VerifyRules(window, window.Load("bad")).Where(r => !r.Result).Select(r => r.ToString()).ToList();
        // The strings are compared verbatim and in the order ValidateRules returns them, including
        // the detail each rule appends, such as the offending name in parentheses.
        Assert.Equal(new[]
        {
            "Failed: The module name is not an algorithm name Not: MisRuleSystem.MisRule",
            "Failed: The embodiment is a known one, and single-chip for a sub-chip module Multi-chip standalone",
            "Failed: Security levels cover sections 1 to 12, mandatory sections are not N/A, and none is above the overall level ",
            "Failed: Implemented algorithms use canonical names (SHA-256)",
            "Failed: Security function implementations name known security functions (HMAC)",
            "Failed: Security function implementation names are unique (AES-GCM Encryption)",
            "Failed: Role names are unique (Crypto Officer)",
            "Failed: A software module lists a tested or vendor-affirmed operational environment All Failed",
        }, failed);

        // Setting the type to Hardware makes the software-only rule inapplicable; Single requires
        // it to be the only such rule.
        window.PutModule("hardware", WithChange("good.json", m => m["moduleInfo"]!["type"] = "Hardware"));
        var notApplicable = VerifyRules(window, window.Load("hardware")).Single(r => !r.RuleAppliesResult);
        Assert.Equal("N/A: A software module lists a tested or vendor-affirmed operational environment  - Rule Not Applicable", notApplicable.ToString());
        // DataGroupFirst gives the data group the inapplicable rule is filed under.
        Assert.Equal("TestedOpEnvs", notApplicable.DataGroupFirst);
    }

    [Fact]
    public void TestRuleRunsEachShippedRuleOnAnEmptyModule()
    {
        var window = new Window();
        string ruleList = window.ResourceProvider.GetResourceDataMainList("ValidationRuleList").ToString();
        window.RuleValidate.SetRuleList(ruleList);
        // No module is set on this window, so each shipped rule is tested without module data; the
        // rule items are deserialized from the same JSON given to SetRuleList.
        foreach (var item in System.Text.Json.JsonSerializer.Deserialize<List<MisRuleItem>>(ruleList)!)
        {
            Assert.Equal("Passed", window.RuleValidate.TestRule(item));
            Assert.Empty(window.RuleEngine.TestRule(item.Rule, false));
        }
    }

    [Fact]
    public void VerifyIdsReportsAndFixesIdsAndNames()
    {
        string faulty = WithChange("good.json", m =>
        {
            m["cavpCertSet"]!["cavpImplAlgoList"]![1]!["canonicalAlgorithmId"] = 0;          // algorithm id blank
            m["cavpCertSet"]!["cavpOeAlgoList"]![0]!["certName"] = "";                        // certificate name blank
            m["secFunImplList"]![1]!["sfTypeList"]![0]!["sfId"] = 0;                          // security function id blank
            m["secFunImplList"]![1]!["algorithmList"]![1]!["canonicalAlgorithmId"] = 3;       // algorithm mismatch
            m["secFunImplList"]![0]!["sfTypeList"]![0]!["sfAbbrev"] = "SHA";                  // security function mismatch
            m["condSelfTestList"]![0]!["coverage"]![0]!["certName"] = "A9999";                // certificate mismatch
        });
        var window = new Window();
        window.PutModule("faulty", faulty);
        var module = window.Load("faulty");
        // LoadModule binds IdNumVerify to this module object, so the fixes made by later VerifyIds
        // calls show up directly in module.
        window.IdNumVerify.LoadModule(module);
        var expected = new[]
        {
            "CavpCertSet->CavpOeAlgoList:  - Name blank for ID: 1234",
            "CavpCertSet->CavpImplAlgoList: SHA2-256 - ID blank for Name: SHA2-256",
            "SecFunImplList->SfTypeList: SHA - Name and ID mismatch: SHA:2",
            "SecFunImplList->SfTypeList: MAC - ID blank for Name: MAC",
            "SecFunImpl->AlgorithmList: SHA2-256 - Name and ID mismatch: SHA2-256:3",
            "CondSelfTest->Coverage: A9999 - Name and ID mismatch: A9999:1234",
        };
        // With false, VerifyIds only reports: the blank algorithm id stays 0. The expected order
        // follows the order in which the lists are checked.
        Assert.Equal(expected, window.IdNumVerify.VerifyIds(false));
        Assert.Equal(0, module.CavpCertSet.CavpImplAlgoList[1].CanonicalAlgorithmId);

        // With true, a blank name or id that can be filled from the other value is fixed and
        // prefixed with "Data Fixed - ". A mismatch is reported unchanged, as the SHA line shows.
        var fixedLines = window.IdNumVerify.VerifyIds(true);
        // The blank certificate name is filled in as A1234 from id 1234.
        Assert.Equal("Data Fixed - CavpCertSet->CavpOeAlgoList: A1234 - Name blank for ID: 1234", fixedLines[0]);
        Assert.Equal("Data Fixed - CavpCertSet->CavpImplAlgoList: SHA2-256 - ID blank for Name: SHA2-256", fixedLines[1]);
        Assert.Equal("Data Fixed - SecFunImplList->SfTypeList: MAC - ID blank for Name: MAC", fixedLines[3]);
        Assert.Equal(expected[2], fixedLines[2]);
        // The ids are filled from the names: SHA2-256 becomes 4 and MAC becomes 4.
        Assert.Equal(4, module.CavpCertSet.CavpImplAlgoList[1].CanonicalAlgorithmId);
        Assert.Equal(4, module.SecFunImplList[1].SfTypeList[0].SfId);
        // A second report run leaves only the three mismatches, which fixing did not touch.
        Assert.Equal(3, window.IdNumVerify.VerifyIds(false).Count);
    }

    [Fact]
    public void SaveModuleWritesTheLatestSchemaAndKeepsTheOldFile()
    {
        var window = new Window();
        string old = Window.Data("old_2_8_3.json");
        window.PutModule("mod", old);
        window.Load("mod");
        // SaveModule writes the upgraded module to mod.json and keeps the earlier text in
        // mod.json.bck, unchanged.
        window.ModuleService.SaveModule("mod");
        Assert.Equal(old, File.ReadAllText(Path.Combine(window.Dir, "mod.json.bck")));

        // Reading the saved file again shows version 2.8.4, passes the schema and loads with the
        // upgraded values, so the save round-trips.
        window.ModuleService.ReadModule("mod");
        Assert.Equal("2.8.4", window.ModuleService.GetVersionFromJson());
        string schema = window.ResourceProvider.GetResourceDataAllString("SchemaMis");
        Assert.Empty(window.SchemaVerify.VerifyAgainstSchema(schema, window.ModuleService.GetModuleAsJsonString()));
        window.ModuleService.LoadAndUpgradeModule();
        Assert.Equal("BC-Auth", window.ModuleService.GetModule().SecFunImplList[0].SfTypeList[0].SfAbbrev);
    }

    [Fact]
    public void FindFromListNamesNonCanonicalAlgorithms()
    {
        var window = new Window();
        window.PutModule("good", Window.Data("good.json"));
        var module = window.Load("good");
        // FindFromList checks the implemented algorithms' display names against the algorithm
        // data. It returns (true, "") when all are known, otherwise false with the unknown names
        // joined by commas in list order.
        var lookup = new ResourceLookupService(module, window.AlgorithmsService);
        Assert.Equal((true, ""), lookup.FindFromList());
        // The lookup keeps the module object it was built with, so edits made after construction
        // are seen by the next call.
        module.CavpCertSet.CavpImplAlgoList[0].AlgoDisplayName = "AES";
        module.CavpCertSet.CavpImplAlgoList[2].AlgoDisplayName = "HMAC";
        Assert.Equal((false, "AES,HMAC"), lookup.FindFromList());
    }
}
