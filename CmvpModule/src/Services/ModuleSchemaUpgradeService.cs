using CmvpModule.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using CmvpModule.DTOs;
using CmvpResources.Providers;

namespace CmvpModule.Services;

public class ModuleSchemaUpgradeService
{
    private readonly IResourceDataProvider _resourceDataProvider;

    public ModuleSchemaUpgradeService(IResourceDataProvider resourceDataProvider)
    {
        _resourceDataProvider = resourceDataProvider;
    }
    /// <summary>
    /// Turns raw module JSON of any stored schema version into a current Module object. It reads
    /// schemaVersion, applies text renames to the raw string, chooses the older Module_2_8_3 layout
    /// or the current Module as the target, and stamps the result with the current version.
    /// </summary>
    public Module UpgradeModuleSchema(string moduleStr)
    {
        // The current version comes from the "SchemaMis" resource data. It is only written onto
        // the result and plays no part in choosing the target type.
        string curVersion = _resourceDataProvider.GetResourceDataVersionOnly("SchemaMis");

        using JsonDocument moduleDoc = JsonDocument.Parse(moduleStr);
        var root = moduleDoc.RootElement;
        JsonElement schemaVersionE;
        string schemaVersion = "";
        // A missing schemaVersion is fatal. GetString also throws if the value is present but is
        // not a JSON string, for example a number.
        if (root.TryGetProperty("schemaVersion", out schemaVersionE))
        {
            schemaVersion = schemaVersionE.GetString();
        }
        else
        {
            throw new Exception("No schemaVersion property in module");
        }

        // These are lenient reading settings: property names match case-insensitively, numbers may
        // arrive as strings, and the project's converters are registered for the value shapes
        // found in older files.
        JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions();
        options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
        options.PropertyNameCaseInsensitive = true;
        options.NumberHandling = JsonNumberHandling.AllowReadingFromString;
        options.Converters.Add(new CavpCertSystem.Services.StringToIntConverter());
        options.Converters.Add(new JsonReaderIntToBoolConverter());
        options.Converters.Add(new JsonReaderNullToEmptyStringConverter());
        options.Converters.Add(new JsonReaderArraytoEmptyStringConverter());

        //Update schema text manul changes for Array fields and other changed text attributes
        moduleStr = moduleStr.Replace("List\": null", "List\": []");
        // These are plain text replacements over the whole string, so they also change matching
        // text inside string values. They depend on exact spacing: "relatedSFI": [] is only
        // rewritten when a comma follows it directly.
        moduleStr = moduleStr.Replace("\"labId\"", "\"labCode\"");
        moduleStr = moduleStr.Replace("\"swFwVersions\"", "\"swFwVersionList\"");
        moduleStr = moduleStr.Replace("\"relatedSFI\": [],", "\"relatedSFI\": \"\",");

        // check for sfTypeList which indicates version 2.8.4 and above.
        Module? module = null;
        // The old layout is taken when the text contains no sfTypeList anywhere, or when the
        // version sorts before "2.8.4". For example, "2.8.3" takes the old path even if sfTypeList
        // appears.
        if (!moduleStr.Contains("sfTypeList") || (schemaVersion.CompareTo("2.8.4") < 0))
        {
            var moduleDTO = JsonSerializer.Deserialize<Module_2_8_3>(moduleStr, options);
            // The older DTO is converted by the Module constructor that accepts a Module_2_8_3.
            module = new Module(moduleDTO);
        }
        else
        {
            module = JsonSerializer.Deserialize<Module>(moduleStr, options);
        }

        // The version is set after deserialization, so the returned object reports the current
        // schema whatever the input said.
        module.SchemaVersion = curVersion;

        return module;
    }
}
