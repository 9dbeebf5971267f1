/*
 * Loads one module through the test window and checks it two ways. One test builds each DataTable
 * straight from TableBuilder. The other runs SpBuilder over a Word template made in code and reads
 * back the finished document. LoadModule gives both tests the same data: the good fixture, its
 * cert capabilities file, and one extra algorithm under a second certificate. MakeTemplate writes
 * a tagged content control for each field and each table name, which SpBuilder has to find and
 * replace. SpBuilder is used in the same order as the button handler: check the template, build
 * the document, then dispose it before newDocument is opened.
 */
using System.Data;
using CavpCertSystem;
using CmvpModule;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using SpBuilderSystem;

namespace Tests;

public class BuildSpTests
{
    static Module LoadModule(Window window)
    {
        window.PutModule("good", Window.Data("good.json"));
        // The capabilities file is written under the module's name with a _certcaps suffix in the
        // same folder, and before Load is called.
        File.WriteAllText(Path.Combine(window.Dir, "good_certcaps.json"), Window.Data("certcaps.json"));
        var module = window.Load("good");
        // This row adds a second certificate, so the algorithm list has 4 rows (3 under A1234 and
        // this one) and the document splits it into two tables. Its empty properties appear as
        // "-". Canonical id 9 resolves to the publication checked in the document.
        module.CavpCertSet.CavpImplAlgoList.Add(new CavpImplAlgo { CertName = "A5678", AlgoDisplayName = "Counter DRBG", CanonicalAlgorithmId = 9 });
        return module;
    }

    /// <summary>
    /// A template as Word makes it: a settings part, an inline control for each field and a block
    /// control for each table, tagged with the SpContentInfo names.
    /// </summary>
    static string MakeTemplate(string dir, IEnumerable<string> fields, IEnumerable<string> tables)
    {
        string path = Path.Combine(dir, "template.docx");
        using var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document);
        var main = doc.AddMainDocumentPart();
        // A settings part is created here because the built document is expected to carry
        // UpdateFieldsOnOpen in its Settings.
        main.AddNewPart<DocumentSettingsPart>().Settings = new Settings();
        var body = new Body();
        // Each field becomes a paragraph with a plain "Name: " label and an inline control tagged
        // with the field name. After the build, the paragraph should read "Name: value" and no
        // control should remain.
        foreach (var field in fields)
            body.Append(new Paragraph(new Run(new Text(field + ": ") { Space = SpaceProcessingModeValues.Preserve }),
                new SdtRun(new SdtProperties(new Tag { Val = field }), new SdtContentRun(new Run(new Text("[" + field + "]"))))));
        // Each table gets a block control holding only placeholder text, which the build replaces
        // with a caption and one or more tables.
        foreach (var table in tables)
            body.Append(new SdtBlock(new SdtProperties(new Tag { Val = table }), new SdtContentBlock(new Paragraph(new Run(new Text("[" + table + "]"))))));
        main.Document = new Document(body);
        return path;
    }

    [Fact]
    public void BuildSpFillsTheTemplatesControls()
    {
        var window = new Window();
        var module = LoadModule(window);
        // An empty supplemental list produces the "N/A for this module." paragraph instead of a
        // table. That is why 4 tables are expected: 1 for security levels, 2 for algorithms, 1 for
        // environments.
        module.SupplementalSettingList.Clear();
        // ModuleEmbodiment is left out on purpose, so CheckSpTemplate reports exactly that one
        // missing control.
        string template = MakeTemplate(window.Dir, new[] { "VendorName", "ModuleName", "ModuleType", "OpEnvType", "SubChip" },
            new[] { "SecurityLevels", "ApprovedAlgorithms", "TestedOpEnvs", "SupplementalSettings" });

        // As BuildSp_Click runs it
        string newDocument = Path.Combine(window.Dir, Path.GetFileNameWithoutExtension(template) + "-new.docx");
        // The template is opened read-only, and the output goes to a separate "-new" file beside
        // it.
        using (var doc = WordprocessingDocument.Open(template, false))
        {
            var spBuilder = new SpBuilder(window.SpContentService, window.TableBuilder, window.FieldBuilder, doc, module, newDocument);
            Assert.Equal(new[] { "Missing Content Control: ModuleEmbodiment" }, spBuilder.CheckSpTemplate());
            spBuilder.GetSpUsingTableBuilder().Dispose();
        }

        using var result = WordprocessingDocument.Open(newDocument, false);
        var body = result.MainDocumentPart!.Document.Body!;
        Assert.Empty(body.Descendants<SdtElement>());
        var paragraphs = body.Elements<Paragraph>().Select(p => p.InnerText).ToList();
        Assert.Contains("VendorName: Example Vendor", paragraphs);
        Assert.Contains("ModuleType: Software", paragraphs);
        Assert.Contains("SubChip: ", paragraphs);
        Assert.Contains("N/A for this module.", paragraphs);
        // The caption text has no number between "Table" and the colon. UpdateFieldsOnOpen,
        // asserted at the end, asks Word to update fields when the file is opened.
        Assert.Contains("Table  : Security Levels", paragraphs);
        Assert.Contains("Table  : Tested Operational Environments", paragraphs);

        var tables = body.Elements<Table>().ToList();
        Assert.Equal(4, tables.Count);
        string[] Cells(TableRow row) => row.Elements<TableCell>().Select(c => c.InnerText).ToArray();
        var levels = tables[0].Elements<TableRow>().ToList();
        // The header row shows display names from TableFormat, not the DataTable column names
        // "Section" and "Level". It is marked as a repeating header row.
        Assert.Equal(new[] { "ISO/IEC 19790 Section", "Security Level" }, Cells(levels[0]));
        Assert.NotNull(levels[0].TableRowProperties!.GetFirstChild<TableHeader>());
        // 13 rows means the header plus 12 sections. Row 7 is section 7, whose level 0 is shown as
        // "N/A".
        Assert.Equal(13, levels.Count);
        Assert.Equal(new[] { "7-Physical Security", "N/A" }, Cells(levels[7]));

        // ApprovedAlgorithms is split into one table per certificate, each with its header and caption.
        Assert.Equal(new[] { "A1234", "A5678" }, tables.Skip(1).Take(2).Select(t => t.PreviousSibling<Paragraph>()!.InnerText));
        Assert.Equal("Table  : Approved Algorithms - A5678", tables[2].NextSibling<Paragraph>()!.InnerText);
        Assert.Equal(4, tables[1].Elements<TableRow>().Count());
        Assert.Equal(new[] { "A5678", "Counter DRBG", "-", "SP 800-90A Rev. 1" }, Cells(tables[2].Elements<TableRow>().ElementAt(1)));
        // The DataTable cell "1.0.0\n1.0.1" becomes two Text elements with a single Break between
        // them.
        var versions = tables[3].Elements<TableRow>().ElementAt(1).Elements<TableCell>().Last();
        Assert.Equal(new[] { "1.0.0", "1.0.1" }, versions.Descendants<Text>().Select(t => t.Text));
        Assert.Single(versions.Descendants<Break>());
        Assert.True(result.MainDocumentPart.DocumentSettingsPart!.Settings.Elements<UpdateFieldsOnOpen>().Any());
    }

    [Fact]
    public void TableBuilderBuildsEachTableFromTheModule()
    {
        var window = new Window();
        window.TableBuilder.SetModule(LoadModule(window));
        string[] Row(DataTable table, int i) => table.Rows[i].ItemArray.Select(x => (string)x!).ToArray();

        var levels = window.TableBuilder.BuildTable("SecurityLevels");
        // Row 0 is section 1, numbered and named by TableResourceService, with its level as plain
        // text.
        Assert.Equal(new[] { "1-General", "1" }, Row(levels, 0));

        var algorithms = window.TableBuilder.BuildTable("ApprovedAlgorithms");
        Assert.Equal(4, algorithms.Rows.Count);
        Assert.Equal(new[] { "A1234", "AES-GCM" }, Row(algorithms, 0).Take(2));
        // Property lines are joined with "\n" rather than Environment.NewLine, and nested
        // properties keep their leading spaces.
        Assert.StartsWith("Direction - Decrypt, Encrypt\nKey Length - 128, 256\nIV Generation - Internal\n  IV Mode - 8.2.1", Row(algorithms, 0)[2]);
        Assert.Equal("SP 800-38D", Row(algorithms, 0)[3]);
        Assert.Equal("FIPS 198-1", Row(algorithms, 2)[3]);

        var opEnvs = window.TableBuilder.BuildTable("TestedOpEnvs");
        Assert.Equal(new[] { "OperatingSystem", "HardwarePlatform", "Processors", "PaaPai", "HypervisorHostOs", "Versions" },
            opEnvs.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new[] { "Ubuntu 22.04", "Dell PowerEdge R750", "Intel Xeon Gold 6338", "Yes", "N/A", "1.0.0\n1.0.1" }, Row(opEnvs, 0));

        var settings = window.TableBuilder.BuildTable("SupplementalSettings");
        Assert.Equal(new[] { "Is the module a sub-chip cryptographic subsystem?", "False" }, Row(settings, 0));

        // The name lookup is an exact, case-sensitive match, so lower case gives an empty table
        // with no columns.
        var unknown = window.TableBuilder.BuildTable("securitylevels");
        Assert.Empty(unknown.Columns);
        Assert.Empty(unknown.Rows);

        // Every table SpContentInfo lists has its layout in TableFormat and builds the columns it names.
        foreach (var table in window.SpContentService.GetSpContentList().Where(x => x.ContentType == "Table"))
        {
            // Every column named in the table's layout must exist in the built DataTable.
            var columns = window.TableBuilder.BuildTable(table.ContentName!).Columns;
            Assert.All(window.SpContentService.GetTableFormatInfo(table.ContentName!).ColumnFormatInfoList!, c => Assert.True(columns.Contains(c.ColumnName)));
        }
    }
}
