using CmvpModule.Services;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule.DTOs;

/// <summary>
/// Layout for schema 2.8.3, whose function list uses the older entry type under the same JSON name.
/// </summary>
public class Module_2_8_3 : Module
{
    [JsonPropertyName("secFunImplList")]
    new public List<SecFunImpl_2_8_3> SecFunImplList { get; set; }

    public Module_2_8_3() : base()
    {
    }

}

/// <summary>
/// Older layout where swFwVersions was a plain list of strings.
/// </summary>
public class OpEnvSwFwHyTestedPre2_8_3 : OpEnvSwFwHyTested
{
    [JsonPropertyName("swFwVersions")]
    new public List<string> SwFwVersions { get; set; }

    public OpEnvSwFwHyTestedPre2_8_3() : base()
    {
    }

}
