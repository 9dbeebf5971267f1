/*
 * Holds one module at a time through a read, upgrade and save cycle. ReadModule fetches raw text
 * from the provider and records its schemaVersion. LoadAndUpgradeModule turns that text into a
 * current Module through the upgrade service, merges capability data from the CAVP list when one
 * exists, builds the security functions, and only then marks the module loaded. The raw text is
 * cleared after the upgrade, so GetModuleAsJsonString serializes the object model and caches the
 * result. SaveModule writes only for a loaded module. Call ReadModule, then LoadAndUpgradeModule,
 * before relying on GetModule or SaveModule.
 */
using CavpCertSystem;
using CavpCertSystem.Services;
using CmvpModule.Services;
using CmvpResources.Services;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule.Services;

public class ModuleService
{
    private readonly IModuleProvider _moduleProvider;
    private readonly ModuleSchemaUpgradeService _moduleUpgradeService;
    private readonly ICavpOeAlgoFullProvider _cavpOeAlgoFullProvider;
    private readonly AlgorithmsService _algorithmsService;

    private string _moduleName;
    /// <summary>
    /// Holds the raw text after ReadModule, is emptied after a successful upgrade, and is later
    /// reused as the cache of the serialized module.
    /// </summary>
    private string _moduleStr;
    private string _moduleStrVersion;
    /// <summary>
    /// Becomes true only at the end of a successful LoadAndUpgradeModule. ReadModule resets it to
    /// false.
    /// </summary>
    private bool _isModuleLoaded;
    private Module _curModule;

    public bool IsModuleLoaded { get => _isModuleLoaded; }

    public ModuleService(IModuleProvider moduleProvider, ModuleSchemaUpgradeService moduleUpgradeService, ICavpOeAlgoFullProvider cavpOeAlgoFullProvider, AlgorithmsService algorithmsService)
    {
        _moduleProvider = moduleProvider;
        _moduleUpgradeService = moduleUpgradeService;
        _cavpOeAlgoFullProvider = cavpOeAlgoFullProvider;
        _algorithmsService = algorithmsService;

        _moduleName = "";
        _moduleStr = "";
        _moduleStrVersion = "";
        _curModule = null;
    }
    public string GetModuleModelSchemaVersion()
    {
        // This is the version the Module class declares, as distinct from the version read from
        // the JSON, which GetVersionFromJson returns.
        return Module.ClassSchemaVersion;
    }

    public void ReadModule(string moduleName)
    {
        // Any provider failure, such as a missing file, surfaces as a generic exception. Because
        // the resets below have not run yet, the previous module's state stays in place.
        try { _moduleStr = _moduleProvider.ReadModule(moduleName); }
        catch
        {
            throw new Exception("Error reading module from provider");
        }

        // Only reached after a successful read. The previously loaded module is dropped before the
        // new text is parsed.
        _isModuleLoaded = false;
        _moduleName = moduleName;
        _curModule = null;

        _moduleStrVersion = "";
        using JsonDocument moduleDoc = JsonDocument.Parse(_moduleStr);
        var root = moduleDoc.RootElement;
        JsonElement schemaVersion;

        // A missing version records a marker text instead of throwing. LoadAndUpgradeModule will
        // still throw later for the same input.
        if (!root.TryGetProperty("schemaVersion", out schemaVersion))
        {
            _moduleStrVersion = "Not Found in Schema";
            return;
        }

        // ToString returns the raw value for non-string JSON too, so a numeric 2.8 comes back as
        // "2.8".
        _moduleStrVersion = schemaVersion.ToString();
    }

    public string GetVersionFromJson()
    {
        return _moduleStrVersion;
    }

    public void LoadAndUpgradeModule()
    {
        // Stops a load before any ReadModule, and stops a repeat load straight after a successful
        // one, because the raw text is cleared on success.
        if (string.IsNullOrEmpty(_moduleStr))
        {
            throw new Exception("Error Loading Module - Module not Read");
        }

        //Upgrade the schema as needed from the string input 
        try
        {
            // Any upgrade error is replaced by a generic one, and no module is left set.
            _curModule = _moduleUpgradeService.UpgradeModuleSchema(_moduleStr);
        }
        catch(Exception)
        {
            _curModule = null;
            throw new Exception("Error upgrading module to current schema");
        }
        // The text is emptied so that GetModuleAsJsonString serializes the upgraded object instead
        // of returning the pre-upgrade text.
        _moduleStr = "";

        // Merge in Cavp Props
        if(_cavpOeAlgoFullProvider.ListExists())
        {

            // These settings match the upgrade service's reader, except that they lack its
            // null-to-empty-string and array-to-empty-string converters.
            var listStr = _cavpOeAlgoFullProvider.ReadOeAlgoFullList();
            JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
            options.PropertyNameCaseInsensitive = true;
            options.NumberHandling = JsonNumberHandling.AllowReadingFromString;
            options.Converters.Add(new StringToIntConverter());
            options.Converters.Add(new JsonReaderIntToBoolConverter());

            List<CavpOeAlgoFull>? listWithProps = JsonSerializer.Deserialize<List<CavpOeAlgoFull>>(listStr, options);
            MergeProps(listWithProps, _curModule);
        }

        // Construct the needed funcitions sets
        _curModule.CavpCertSet.BuildSecFuns(_algorithmsService);
        // Only reached once the upgrade, the merge and the function building have all succeeded. A
        // failure in either of the last two leaves _curModule set but IsModuleLoaded false.
        _isModuleLoaded = true;
    }

    /// <summary>
    /// For each implemented algorithm, finds every list entry with the same CanonicalAlgorithmId
    /// and ValidationId and folds that entry's capabilities into the algorithm's PropertiesList.
    /// Several matches are merged one after another, and an algorithm with no match is left
    /// unchanged.
    /// </summary>
    private void MergeProps(List<CavpOeAlgoFull> listWithProps, Module curModule)
    {
        foreach (var implAlgo in curModule.CavpCertSet.CavpImplAlgoList)
        {
            var implAlgosWithPropList = listWithProps.FindAll(x => x.CanonicalAlgorithmId == implAlgo.CanonicalAlgorithmId
                                                                    && x.ValidationId == implAlgo.ValidationId);
            foreach (var implAlgoWithProps in implAlgosWithPropList)
            {
                implAlgo.PropertiesList = MergeCapList(implAlgo.PropertiesList, implAlgoWithProps.CapabilitiesList);
            }
        }
    }

    /// <summary>
    /// Adds each leaf capability that is not already present as a property. It returns the list it
    /// was given, or a new list when given null, so recursive calls add straight into the caller's
    /// list.
    /// </summary>
    private List<CavpAlgoProp> MergeCapList(List<CavpAlgoProp> propList, List<CavpAlgoCap> capList)
    {
        if (propList == null)
        {
            propList = new List<CavpAlgoProp>();
        }
        foreach (var cap in capList)
        {
            // Group capabilities and those for which ChildrenMatch is true are flattened: their
            // children merge into this same list rather than into a nested property.
            if (cap.IsCapabilitiesGroup())
            {
                // create new capGroup add recursively
                MergeCapList(propList, cap.ChildCapabilities);
            }
            else if(cap.IsPropertiesGroup())
            {
                // create new capGroup add recursively
                MergeCapList(propList, cap.ChildCapabilities);
            }
            else if (cap.ChildrenMatch())
            {
                // create new capGroup add recursively
                MergeCapList(propList, cap.ChildCapabilities);
            }
            else
            {
                // check for match on name
                CavpAlgoProp? prop;
                // A leaf without a value matches any property with the same id. A leaf with a
                // value also needs an equal value. For example, id 5 with "256" does not match an
                // existing id 5 holding "128", so a second property is added.
                if (cap.CapabilityValue == null )
                {
                    prop = propList.Find(x => x.PropertyId == cap.PropertyId);
                }
                else
                {
                    // A property added from a capability without a value holds a null PropertyValue.
                    prop = propList.Find(x => x.PropertyId == cap.PropertyId && 
                                            string.Equals(x.PropertyValue, cap.CapabilityValue));
                }

                // An existing match is kept unchanged, and its children are not merged.
                if (prop == null)
                {
                    // create new cap add all children as well.
                    var newCap = new CavpAlgoProp(cap);
                    // A new property's children go into its own ChildPropList, not into the flat
                    // list.
                    if (cap.ChildCapabilities != null)
                    {
                        MergeCapList(newCap.ChildPropList, cap.ChildCapabilities);
                    }
                    propList.Add(newCap);
                }
            }
        }

        return propList;
    }

    public string GetName()
    {
        return _moduleName;
    }

    public Module GetModule()
    {
        return _curModule;
    }

    /// <summary>
    /// Returns the cached text when there is some. That includes the raw text if a module was read
    /// but not yet loaded. Otherwise it serializes the module as indented camelCase JSON and caches
    /// the result, which later calls return even if the Module object has changed since.
    /// </summary>
    public string GetModuleAsJsonString()
    {
        // if we previously read the module, just return that
        if (!_moduleStr.Equals("")) 
        {
            return _moduleStr;
        }

        JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions();
        options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        options.WriteIndented = true;
        options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;

        try
        {
            _moduleStr = JsonSerializer.Serialize(_curModule, options);
        }
        catch(Exception ex)
        {
            // When serialization fails, the current module is dropped before the exception is
            // raised.
            _curModule = null;
            throw new Exception("Error serializing updated module to json: " + ex.Message);
        }

        return _moduleStr;
    }

    public void SaveModule(string moduleName = "")
    {
        // Does nothing unless a module is loaded. An empty moduleName saves under the provider's
        // last used path.
        if (_isModuleLoaded)
        {
            _moduleProvider.SaveModule(GetModuleAsJsonString(), moduleName);
        }
    }
}
