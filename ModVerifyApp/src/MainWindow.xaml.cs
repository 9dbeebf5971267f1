/*
 * Runs a module through a staged check in a WPF window. Resource data is loaded at startup; the
 * user then picks a module file, verifies it against the schema resource, and loads and upgrades
 * it. Only after that can the user check rules, check IDs, build an SP document from a Word
 * template, or save the module. The constructor builds every service around one shared directory
 * service and one resource data provider. Each handler reports by adding ResultItem entries to one
 * observable collection, shown through a grouped, sorted view, and enables the buttons for the
 * next step when it succeeds.
 */
using CavpCertSystem.Services;

using CmvpModule;
using CmvpModule.Services;

using CmvpResources;
using CmvpResources.Providers;
using CmvpResources.Services;

using IdNumVerifySystem;

using Microsoft.Win32;

using MisRuleSystem;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

using RuleValidateSystem;

using SchemaVerifySystem;

using TableBuilderSystem;

using System.Windows.Data;
using DocumentFormat.OpenXml.Packaging;
using SpBuilderSystem;

namespace ModVerifyApp;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    readonly RuleValidate _ruleValidate;
    readonly MisRuleEngine _ruleEngine;
    readonly SchemaVerify _schemaVerify;


    /// <summary>
    /// Shared by the resource provider, resource manager, module provider and CAVP provider; its
    /// module folder is set from the chosen file's folder before each module read and save.
    /// </summary>
    readonly CmvpDirectoryService _directoryService;
    readonly ResourceDataProvider _resourceProvider;
    readonly CmvpResourceManager _resourceManager;

    readonly IsoSectionService _isoSectionService;
    readonly SupplementalItemService _supplementalItemService;
    readonly PublicationsService _publicationsService;

    readonly JsonModuleProvider _moduleProvider;
    readonly ModuleSchemaUpgradeService _moduleUpgradeService;
    readonly JsonCavpOeAlgoFullProvider _cavpOeAlgoFullProvider;
    readonly ModuleService _moduleService;

    readonly AlgorithmsService _algorithmsService;
    readonly IdNumVerify _idNumVerify;

    /// <summary>
    /// Holds every message the window shows. Some handlers clear it first and others only append,
    /// so their output follows what the previous step left.
    /// </summary>
    private ObservableCollection<ResultItem> _resultItems;
    /// <summary>
    /// Default collection view over _resultItems; it is what the list box binds to, so grouping and
    /// sorting apply to every message.
    /// </summary>
    private ICollectionView _view;

    readonly TableResourceService _tableResourceService;
    readonly TableBuilder _tableBuilder;
    readonly FieldBuilder _fieldBuilder;
    readonly SpContentService _spContentService;


    public MainWindow()
    {
        // Must run first, because later lines use named controls such as ResultListbox and
        // SelectModuleButton.
        InitializeComponent();

        _schemaVerify = new SchemaVerify();

        _directoryService = new CmvpDirectoryService();

        _resourceProvider = new ResourceDataProvider(_directoryService);

        _resourceProvider.SetIgnoreEndpoints(true);

        _resourceManager = new CmvpResourceManager(_directoryService, _resourceProvider);

        _algorithmsService = new AlgorithmsService(_resourceProvider);
        _isoSectionService = new IsoSectionService(_resourceProvider);
        _supplementalItemService = new SupplementalItemService(_resourceProvider);
        _publicationsService = new PublicationsService(_resourceProvider);
        _spContentService = new SpContentService(_resourceProvider);

        // The content services are registered with the manager before its data loads further down.
        _resourceManager.AddService(_algorithmsService);
        _resourceManager.AddService(_isoSectionService);
        _resourceManager.AddService(_supplementalItemService);
        _resourceManager.AddService(_publicationsService);
        _resourceManager.AddService(_spContentService);

        _ruleEngine = new MisRuleEngine();

        _ruleValidate = new RuleValidate(_algorithmsService!, _ruleEngine);

        _moduleProvider = new JsonModuleProvider(_directoryService);

        _moduleUpgradeService = new ModuleSchemaUpgradeService(_resourceProvider);

        _cavpOeAlgoFullProvider = new JsonCavpOeAlgoFullProvider(_directoryService);

        // The module service combines the module reader, the schema upgrader, the CAVP provider
        // and the algorithm data behind one object that every later handler uses.
        _moduleService = new ModuleService(_moduleProvider, _moduleUpgradeService, _cavpOeAlgoFullProvider, _algorithmsService);

        _tableResourceService = new TableResourceService(_isoSectionService, _supplementalItemService, _algorithmsService, _publicationsService);

        _tableBuilder = new TableBuilder(_tableResourceService);
        _fieldBuilder = new FieldBuilder();

        _idNumVerify = new IdNumVerify(_algorithmsService);

        _resultItems = new ObservableCollection<ResultItem>();
        _view = CollectionViewSource.GetDefaultView(_resultItems);

        // The group name string must match the ResultItem.ItemGroup property. Items left at the
        // default "" share one group, and the ascending sort puts that group before any named one.
        _view.GroupDescriptions.Add(new PropertyGroupDescription("ItemGroup"));
        _view.SortDescriptions.Add(new SortDescription("ItemGroup", ListSortDirection.Ascending));


        ResultListbox.ItemsSource = _view;

        // SelectModuleButton is enabled here only when both loads succeed; otherwise the exception
        // message becomes the first result shown.
        try
        {
            _resourceManager.LoadResourceInfo();
            _resourceManager.LoadServicesData();

            SelectModuleButton.IsEnabled = true;
        }
        catch (Exception e)
        {
            _resultItems.Add( new ResultItem(e.Message));
        }

    }

    /// <summary>
    /// Returns the chosen full path, or "" when the dialog is cancelled or closed; callers test for
    /// that empty string.
    /// </summary>
    public string GetFilename(string title)
    {

        OpenFileDialog openFileDialog = new()
        {
            Title = title
        };

        bool? userClickedOK = openFileDialog.ShowDialog();

        // Process input if the user clicked OK.
        if (userClickedOK == true)
        {
            return openFileDialog.FileName;
        }
        return "";
    }


    public void SelectModule_Click(object sender, EventArgs e)
    {
        // Choosing a module starts a fresh message list.
        _resultItems.Clear();

        string modFileName = GetFilename("Select Module File");
        if (modFileName.Equals(""))
        {
            _ = System.Windows.MessageBox.Show("Module Not Selected");
            return;
        }

        // The folder is set before the read, because ReadModule gets only the base name. For
        // example, C:\mods\abc.json sets folder C:\mods and reads "abc".
        _directoryService.SetModDocsDirectory(Path.GetDirectoryName(modFileName)!);


        try
        {
            _moduleService.ReadModule(Path.GetFileNameWithoutExtension(modFileName));
        }
        catch (Exception ex)
        {
            // A failed read returns before VerifySchemaButton is enabled, so the schema step
            // cannot run without a module.
            _ = System.Windows.MessageBox.Show("Error Reading Module: " + ex.Message);
            return;
        }

        // Reached only when reading succeeded, so the name and version are those of a read module.
        _resultItems.Add(new ResultItem("Loaded Module " + _moduleService.GetName() + ", Schema Version: " + _moduleService.GetVersionFromJson()));

        


        VerifySchemaButton.IsEnabled = true;
    }


    public void VerifySchema_Click(object sender, EventArgs e)
    {
        // A blank item separates this step's output from the load message above it.
        _resultItems.Add(new ResultItem(""));
        bool errFound = false;

        string schemaClassVersion = Module.ClassSchemaVersion;
        string schemaCurrentVersion = _resourceProvider.GetResourceDataVersionOnly("SchemaMis");
        // A version mismatch is only reported; verification still runs against the resource file's
        // schema.
        if (!schemaCurrentVersion.Equals(schemaClassVersion))
        {
            _resultItems.Add(new ResultItem("Schema Version Mismatch: Current Object Model - " + schemaClassVersion + " ; Schema Resource File: - " + schemaCurrentVersion));
        }

        _resultItems.Add(new ResultItem("Verifying Against Schema Version: " + schemaCurrentVersion));

        string schemaDefinition = _resourceProvider.GetResourceDataAllString("SchemaMis");
        // Every line yielded counts as an error, so an empty sequence is the only "no errors"
        // case.
        foreach (string line in _schemaVerify.VerifyAgainstSchema(schemaDefinition, _moduleService.GetModuleAsJsonString()))
        {
            _resultItems.Add(new ResultItem(line));
            errFound = true;
        }

        if (!errFound)
        {
            _resultItems.Add(new ResultItem("No Schema Errors Found"));
        }
 
        // The next step is enabled even when schema errors were listed.
        LoadUpgradeButton.IsEnabled = true;
    }


    public void LoadUpgrade_Click(object sender, EventArgs e)
    {
        _resultItems.Add(new ResultItem(""));
        _resultItems.Add(new ResultItem("Loading json and updating schema"));

        // An already loaded module only adds a message; LoadAndUpgradeModule is still called again
        // below.
        if (_moduleService.IsModuleLoaded)
        {
            _resultItems.Add(new ResultItem("Module already loaded and updated"));
        }

        try
        {
            _moduleService.LoadAndUpgradeModule();
        }
        catch (Exception ex)
        {
            // On failure the later buttons stay as they were and no success message is added.
            _resultItems.Add(new ResultItem("Error Loading and Updating Module - Unresolvable Schema Errors: " + ex.Message));
            return;
        }
            
        // The remaining actions are enabled, and the success message added, only after the upgrade
        // succeeded.
        VerifyRulesButton.IsEnabled = true;
        ShowErrorsCheckbox.IsEnabled = true;
        VerifyIdsButton.IsEnabled = true;
        FixDataCheckbox.IsEnabled = true;
        SaveModuleButton.IsEnabled = true;
        BuildSpButton.IsEnabled = true;

        _resultItems.Add(new ResultItem("Module loaded and updated to current schema"));

    }

    public void VerifyRules_Click(object sender, EventArgs e)
    {

        // The rule list comes from resource data and is passed to the validator as the element's
        // JSON text.
        JsonElement? ruleList = _resourceProvider.GetResourceDataMainList("ValidationRuleList");


        _ruleValidate.SetRuleList(ruleList!.ToString()!);
        _ruleValidate.SetModule(_moduleService.GetModule());


        // Rule results replace all earlier messages.
        _resultItems.Clear();
        _ruleValidate.SetModule(_moduleService.GetModule());

        foreach (var result in _ruleValidate.ValidateRules())
        {
            // Unchecked shows every result; checked shows only failures. An indeterminate (null)
            // state is not false, so it also shows only failures.
            if (ShowErrorsCheckbox.IsChecked == false || result.Result == false)
            {
                // DataGroupFirst becomes the item's group, so the view groups rule results by it.
                _resultItems.Add(new ResultItem(result.ToString(), result.DataGroupFirst));
            }
        }


        // The "none failed" message is added only when filtering; with the filter off and no
        // results, the list stays empty.
        if (_resultItems.Count == 0)
        {
            if(ShowErrorsCheckbox.IsChecked == true)
            {
                _resultItems.Add(new ResultItem("No Failed Rules Found"));
            }
        }
    }

    public void VerifyIds_Click(object sender, EventArgs e)
    {

        _resultItems.Add(new ResultItem(""));
        _resultItems.Add(new ResultItem("Verifying algorithm and SF names and ID Numbers"));
 
        Module mod = _moduleService.GetModule();

        bool fixData = false;
        // Only an explicit check turns fixing on; unchecked and null both leave it false.
        if (FixDataCheckbox.IsChecked == true)
        {
            fixData = true;
        }

        List<string> idErrorsList;

        // The module must be loaded into the verifier before VerifyIds runs.
        _idNumVerify.LoadModule(mod);

        idErrorsList = _idNumVerify.VerifyIds(fixData);
        foreach (var errMsg in idErrorsList)
        {
            _resultItems.Add(new ResultItem(errMsg));
        }

        if (idErrorsList.Count == 0)
        {
            _resultItems.Add(new ResultItem("No ID Errors Found"));
        }
    }

    public void BuildSp_Click(object sender, EventArgs e)
    {

        OpenFileDialog dialog = new()
        {
            DefaultExt = ".docx",
            Filter = "Word Document (*.docx)|*.docx",
            Title = "Select SP Template Document"
        };


        // Anything other than true (cancel or close) aborts before any messages are cleared.
        if (dialog.ShowDialog() != true)
        {
            _ = System.Windows.MessageBox.Show("SP Template Not Selected");
            return;
        }

        _resultItems.Clear();
        _resultItems.Add(new ResultItem("Building SP"));

        string originalDocument = dialog.FileName;

        // Opened read-only, so the template itself is not changed. Output goes to a new file
        // beside it, e.g. C:\t\sp.docx gives C:\t\sp-new.docx.
        using var doc = WordprocessingDocument.Open(originalDocument, false);
        string newDocument = Path.GetDirectoryName(originalDocument)  + "\\" + Path.GetFileNameWithoutExtension(originalDocument) + "-new.docx";

        var spBuilder = new SpBuilder(_spContentService!, _tableBuilder!, _fieldBuilder!, doc, _moduleService.GetModule(), newDocument);

        bool templateErrFound = false;
        // Template errors are listed, but the build below is still attempted.
        foreach (var error in spBuilder.CheckSpTemplate())
        {
            _resultItems.Add(new ResultItem(error));
            templateErrFound = true;
        }

        if (!templateErrFound)
        {
            _resultItems.Add(new ResultItem("No SP Template Errors Found"));
        }


        try
        {


            // The object returned by the build is disposed at once, then the template document.
            // The success message is added only if neither call throws.
            spBuilder.GetSpUsingTableBuilder().Dispose();
            doc.Dispose();

            _resultItems.Add(new ResultItem("Success - SP Created"));
        }
        catch (Exception ex)
        {
            _resultItems.Add(new ResultItem("Error - " + ex.Message));
        }


    }

    public void SaveModule_Click(object sender, EventArgs e)
    {

        // The message list is cleared before the dialog opens, so a cancelled save still leaves it
        // empty.
        _resultItems.Clear();

        var saveFileDialog = new SaveFileDialog
        {
            Title = "Save MIS file"
        };

        bool? userClickedOK = saveFileDialog.ShowDialog();

        // Only an explicit false counts as cancel.
        if (userClickedOK == false)
        {
            _ = System.Windows.MessageBox.Show("Module Save Canceled");
            return;
        }

        string modFileName = saveFileDialog.FileName;
        // The chosen file's folder becomes the module folder, and SaveModule gets only the base
        // name. For example, D:\out\mod.txt saves as "mod" in D:\out, dropping the typed
        // extension.
        _directoryService.SetModDocsDirectory(Path.GetDirectoryName(modFileName)!);

        _moduleService.SaveModule(Path.GetFileNameWithoutExtension(modFileName));

        _resultItems.Add(new ResultItem("Module Saved in latest schema format"));
    }

    public void CopyToClipboard_Click(object sender, EventArgs e)
    {
        string msgList = "";

        // Reads the list box items, so the copied text follows the grouped, sorted view order
        // rather than insertion order. Each line ends with CRLF.
        foreach (ResultItem line in ResultListbox.Items)
        {
            msgList += line.ItemText + "\r\n";
        }

        System.Windows.Clipboard.SetText(msgList);

        _ = System.Windows.MessageBox.Show("Message List Copied to Clipboard");
    }

    public void ClearMessages_Click(object sender, EventArgs e)
    {
        _resultItems.Clear();
    }

    public void UpdateResourceData_Click(object sender, EventArgs e)
    {
        OpenFileDialog dialog = new()
        {
            DefaultExt = ".zip",
            Filter = "Resource Zip File (*.zip)|*.zip",
            Title = "Select Resource Zip File"
        };


        if (dialog.ShowDialog() != true)
        {
            _ = System.Windows.MessageBox.Show("Resource Zip File Not Selected");
            return;
        }

        string zipfile = dialog.FileName;

        _resultItems.Add(new ResultItem("Updating Resource Files"));

        try
        {
            // After the zip is applied, resource info and service data are reloaded in the same
            // order as at startup.
            _resourceManager.LoadZipFile(zipfile);
            _resourceManager.LoadResourceInfo();
            _resourceManager.LoadServicesData();

            SelectModuleButton.IsEnabled = true;
        }
        catch (Exception ex)
        {
            _resultItems.Add(new ResultItem(ex.Message));
        }

        // Version dates are listed even when the update above threw.
        var dates = _resourceManager.GetVersionDates();

        foreach (var date in dates)
        {
            _resultItems.Add( new ResultItem(date));
        }
    }
}

/// <summary>
/// One message line in the result list. ItemGroup defaults to "", which places plain messages in
/// the shared unnamed group.
/// </summary>
public class ResultItem
{
    public ResultItem(string itemText, string itemGroup = "")
    {
        ItemText = itemText;
        ItemGroup = itemGroup;
    }

    public string ItemText { get; set; }
    public string ItemGroup { get; set; }
}
