/*
 * Fills a cloned Word template by replacing tagged content controls with generated text or tables
 * for one module. The constructor passes the module to the table and field builders and loads the
 * content list once. CheckSpTemplate can be used first to report required tags missing from the
 * template. GetSpUsingTableBuilder walks the same list over a clone, swapping each matched control
 * for a field value or for tables built from DataTable rows, with widths taken from
 * TableFormatInfo and a numbered caption after each table.
 */
using System.Data;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using CmvpModule;
using CmvpResources.Models;
using CmvpResources.Services;

using TableBuilderSystem;


namespace SpBuilderSystem;

public class SpBuilder {
  private readonly SpContentService _spContentService;
  private readonly TableBuilder _tableBuilder;
  private readonly FieldBuilder _fieldBuilder;
  
  private readonly WordprocessingDocument _templateDoc;
  /// <summary>
  /// Null until GetSpUsingTableBuilder runs; each call replaces it with a fresh clone.
  /// </summary>
  private WordprocessingDocument? _newSpDoc;
  private readonly string _newFilename;
  
  /// <summary>
  /// Read once in the constructor, so later changes in the service are not seen by this builder.
  /// </summary>
  private List<SpContentInfo>? _spContentList;
  
  
  public SpBuilder(SpContentService spContentService, TableBuilder tableBuilder, FieldBuilder fieldBuilder,
      WordprocessingDocument templateDoc, Module module, string newFilename) {

    _spContentService = spContentService;
    _tableBuilder = tableBuilder;
    _fieldBuilder = fieldBuilder;

    // Both builders get the module here, before any BuildTable or BuildField call made later.
    _tableBuilder.SetModule(module);
    _fieldBuilder.SetModule(module);
    
    _templateDoc = templateDoc;
    _newFilename = newFilename;
    
    _spContentList = _spContentService.GetSpContentList();
  }

  // checks to see if all required imports are content controls in their own SPSummary document
  public List<string> CheckSpTemplate() {
    var importsList = new List<string>();
    var sdtElements = _templateDoc!.MainDocumentPart!.Document.Descendants<SdtElement>().ToList();
    
    // Verify required content controls
    foreach (var sc in _spContentList!.FindAll(x => x.Required)) {
      var itemName = sc.ContentName;
      // A control matches when its Tag value equals ContentName exactly; one match is enough.
      var sdtTag = sdtElements.FirstOrDefault(sdt => sdt.SdtProperties!.GetFirstChild<Tag>()?.Val == itemName);
      if (sdtTag == null) {
        importsList.Add("Missing Content Control: " + itemName);
      }
    }
    
    // An empty list means every required tag was found.
    return importsList; 
  }
  
  public WordprocessingDocument GetSpUsingTableBuilder() {
    // The template is cloned under the new filename, so the template itself is not edited.
    _newSpDoc = _templateDoc.Clone(_newFilename, true); 
    
    // update fields on open
    var dss = _newSpDoc.MainDocumentPart!.DocumentSettingsPart!.Settings;
    // Word refreshes fields on open, which gives the SEQ caption fields added below real numbers
    // in place of their blank placeholder.
    dss.Append(new OpenXmlElement[] { new UpdateFieldsOnOpen() { Val = true } });
    
    // build and insert the Content Controls
    var sdtElements = _newSpDoc.MainDocumentPart!.Document.Descendants<SdtElement>().ToList();
    foreach (var section in _spContentList!) {
      var itemName = section.ContentName;
      var itemReplacementType = section.ContentType;
      
      // Comparison is case-sensitive, and content types other than "Field" and "Table" leave their
      // control in place.
      if (itemReplacementType.Equals("Field")) {
        var orc = _fieldBuilder.BuildField(itemName);
        var contentControl = sdtElements.FirstOrDefault(sdt => sdt.SdtProperties!.GetFirstChild<Tag>()?.Val == itemName);
        if (contentControl != null) {
          // The control is treated as an inline SdtRun: its first content element is reused with
          // its first Text set to the value, and a copy is inserted before the control is removed,
          // so the placeholder's run formatting carries over.
          var newElement = ((SdtRun)contentControl).SdtContentRun!.Elements().First();
          newElement.Descendants<Text>().First().Text = orc;
          contentControl.InsertBeforeSelf(newElement.CloneNode(true));
          contentControl.Remove();
        }
      } else if (itemReplacementType.Equals("Table")) {
        var tableFormatInfo = _spContentService.GetTableFormatInfo(section.ContentName);
        var contentControl = sdtElements.FirstOrDefault(sdt => sdt.SdtProperties!.GetFirstChild<Tag>()?.Val == itemName);
        if (contentControl != null) {
          var templateDataTable = _tableBuilder!.BuildTable(section.ContentName);
          
          // A table with no rows becomes a plain "N/A" paragraph and no caption.
          if (templateDataTable.Rows.Count == 0) {
            contentControl.InsertBeforeSelf(new Paragraph(new Run(new Text("N/A for this module.")))); 
          } else if (tableFormatInfo.SplitColumnName != null) {
            var splitCol = tableFormatInfo.SplitColumnName;
            // Distinct values of the split column decide the layout: values A, A, B give [A, B]
            // and two tables headed "A" and "B"; a single distinct value gives one unsplit table.
            var modules = templateDataTable.AsEnumerable().Select(x => x[splitCol].ToString()).Distinct().ToList();
            if (modules.Count > 1) {
              foreach (var module in modules) {
                // Single quotes are doubled for DataTable.Select filter syntax, so a value x'y
                // becomes 'x''y'.
                var selector = $"{splitCol} = '{module?.Replace("'", "''")}'";
                var resultRows = templateDataTable.Select(selector);
                contentControl.InsertBeforeSelf(MakeTableHeader(module!));
                contentControl.InsertBeforeSelf(MakeTableFromDataTable(tableFormatInfo, resultRows));
                contentControl.InsertBeforeSelf(MakeCaption(section.DisplayText + " - " + module));
              }
            } else {
              var resultRows = templateDataTable.Select();
              contentControl.InsertBeforeSelf(MakeTableFromDataTable(tableFormatInfo, resultRows));
              contentControl.InsertBeforeSelf(MakeCaption(section.DisplayText));
            }
          } else {
            var resultRows = templateDataTable.Select();
            contentControl.InsertBeforeSelf(MakeTableFromDataTable(tableFormatInfo, resultRows));
            contentControl.InsertBeforeSelf(MakeCaption(section.DisplayText));
            
          }
          // New content is inserted before the control and the control is then removed, so the
          // output takes its place in the same order.
          contentControl.Remove();
        }
      }
      
    }
    return _newSpDoc!;
  }
  
  
  // make a numbered table caption paragraph from a label
  private Paragraph MakeCaption(string captionLabel) {
    // Uses the paragraph style with id "Caption".
    var paragraph = new Paragraph {
      ParagraphProperties = new ParagraphProperties(new ParagraphStyleId() { Val = "Caption" })
    };
    paragraph.Append(new Run(new Text("Table ") { Space = SpaceProcessingModeValues.Preserve }));
    // The SEQ field holds one space as a placeholder result until fields update; NoProof keeps
    // proofing marks off it.
    paragraph.Append(new SimpleField(new Run(new RunProperties(new NoProof()),
        new Text(" ") { Space = SpaceProcessingModeValues.Preserve }))
      { Instruction = "SEQ Table \\* ARABIC" });
    paragraph.Append(new Run(new Text(": " + captionLabel) { Space = SpaceProcessingModeValues.Preserve }));
    return paragraph;
  }


  // make table header paragraph for modules
  private Paragraph MakeTableHeader(string headerText) {
    // KeepNext keeps this heading on the same page as the table after it.
    var p = new Paragraph(new ParagraphProperties(new KeepNext()));
    p.Append(new Run(new Text(headerText)));
    return p;
  }

  private Table MakeTableFromDataTable(TableFormatInfo tableFormatInfo, DataRow[] resultRows) {
    var table = new Table();

    // Table width specification
    var tableProp = new TableProperties();
    // if no width specified all width are auto and autofit, otherwise use the specified width
    if (tableFormatInfo.TableWidth == null) {
      TableWidth tableWidth = new TableWidth { Type = TableWidthUnitValues.Auto };
      var tableLayout = new TableLayout { Type = TableLayoutValues.Autofit };
      tableProp.Append(tableWidth);
      tableProp.Append(tableLayout);
    } else if (tableFormatInfo.TableWidth.Equals("Auto")) {
      TableWidth tableWidth = new TableWidth { Type = TableWidthUnitValues.Auto };
      var tableLayout = new TableLayout { Type = TableLayoutValues.Autofit };
      tableProp.Append(tableWidth);
      tableProp.Append(tableLayout);
    } else if (tableFormatInfo.TableWidth.StartsWith("Pct:")) {
      // Pct widths are in fiftieths of a percent: "Pct:80" becomes 4000, and an unparsable number
      // falls back to 100, giving 5000.
      if (!int.TryParse(tableFormatInfo.TableWidth.Substring(4), out var tableWidthInt)) tableWidthInt = 100;
      tableWidthInt *= 50;
      TableWidth tableWidth = new TableWidth { Type = TableWidthUnitValues.Pct, Width = tableWidthInt.ToString() };
      var tableLayout = new TableLayout { Type = TableLayoutValues.Autofit };
      tableProp.Append(tableWidth);
      tableProp.Append(tableLayout);
    } else if (tableFormatInfo.TableWidth.StartsWith("Dxa:")) {
      // Text after "Dxa:" is passed through as twentieths of a point, with fixed layout.
      TableWidth tableWidth = new TableWidth { Width = tableFormatInfo.TableWidth.Substring(4), Type = TableWidthUnitValues.Dxa };
      var tableLayout = new TableLayout { Type = TableLayoutValues.Fixed };
      tableProp.Append(tableWidth);
      tableProp.Append(tableLayout);
    } else if (tableFormatInfo.TableWidth.Equals("Fixed")) {
      // "Fixed" gives a zero dxa width with fixed layout.
      TableWidth tableWidth = new TableWidth { Width = "0", Type = TableWidthUnitValues.Dxa };
      var tableLayout = new TableLayout { Type = TableLayoutValues.Fixed };
      tableProp.Append(tableWidth);
      tableProp.Append(tableLayout);
    } else {
      // Any other string is used directly as a dxa width.
      TableWidth tableWidth = new TableWidth { Width = tableFormatInfo.TableWidth, Type = TableWidthUnitValues.Dxa };
      var tableLayout = new TableLayout { Type = TableLayoutValues.Fixed };
      tableProp.Append(tableWidth);
      tableProp.Append(tableLayout);
    }
  
    // Refers to a table style by the id "CMVPTable".
    tableProp.Append(new TableStyle() { Val = "CMVPTable" });
    table.AppendChild(tableProp);

    // Make header row
    var headerRow = new TableRow();
    foreach (var colInfo in tableFormatInfo.ColumnFormatInfoList) {
      headerRow.Append(MakeHeaderCell(colInfo));
    }
    var trp = new TableRowProperties();
    // TableHeader makes this row repeat at the top of each page the table spans.
    trp.AppendChild(new TableHeader());
    headerRow.TableRowProperties = trp; 
    table.Append(headerRow);
  
    // Make data table body
    foreach (var x in resultRows) {
      var tr = new TableRow();
      foreach (var colInfo in tableFormatInfo.ColumnFormatInfoList) {
        // Columns come out in ColumnFormatInfoList order; each ColumnName must exist in the
        // DataTable, or the DataRow indexer throws.
        var dataStr = x[colInfo.ColumnName].ToString();
        // A value like "a\nb" becomes two lines in one cell, split by a line break.
        if (dataStr!.Contains("\n")) {
          tr.Append(MakeDataCell(dataStr!.Split("\n").ToList()));
        } else {
          tr.Append(MakeDataCell(dataStr));  
        }
      }
      table.Append(tr);
    }
  
    return table;
  }
  
  
  /// <summary>
  /// Column widths follow the same Auto, Pct and Dxa rules as the table width, with a null width
  /// treated as Auto.
  /// </summary>
  private TableCell MakeHeaderCell(ColumnFormatInfo colInfo) {
    // specific column width, if not specified, set to auto
    TableCellWidth cellWidth;
    if (colInfo.DocWidth == null) {
      cellWidth = new TableCellWidth { Type = TableWidthUnitValues.Auto };
    } else if (colInfo.DocWidth.Equals("Auto")) {
      cellWidth = new TableCellWidth { Type = TableWidthUnitValues.Auto };
    } else if (colInfo.DocWidth.StartsWith("Pct:")) {
      // As for tables, "Pct:25" becomes 1250 and an unparsable value becomes 5000.
      if (!int.TryParse(colInfo.DocWidth.Substring(4), out var cellWidthInt)) cellWidthInt = 100;
      cellWidthInt *= 50;
      cellWidth = new TableCellWidth { Type = TableWidthUnitValues.Pct, Width = cellWidthInt.ToString() };
    } else if (colInfo.DocWidth.StartsWith("Dxa:")) {
      cellWidth = new TableCellWidth { Type = TableWidthUnitValues.Dxa, Width = colInfo.DocWidth.Substring(4) };
    } else {
      cellWidth = new TableCellWidth { Type = TableWidthUnitValues.Dxa, Width = colInfo.DocWidth };
    }
    var tc = new TableCell(new TableCellProperties(cellWidth));
    
    tc.Append(
        new Paragraph(new Run(new Text(colInfo.Header)))); // Simple column header
    return tc;
  }
  

  private TableCell MakeDataCell(string? dataItem) {
    var tc = new TableCell();
    // The whole value goes into a single Text element.
    tc.Append(new Paragraph(new Run(new Text(dataItem!))));
    return tc;
  }

  private TableCell MakeDataCell(List<string> dataItems) {
    var tc = new TableCell();
    var p = new Paragraph();
    var r = new Run();
  
    // Breaks go between items only, so ["a","b","c"] gives a, break, b, break, c in one run.
    bool first = true;
    foreach (var item in dataItems) {
      if (!first) {
        r.AppendChild(new Break());
      } else {
        first = false;
      }
      r.AppendChild(new Text(item!));
    }

    p.Append(r);
    tc.Append(p);
    return tc;
  }

  

}
