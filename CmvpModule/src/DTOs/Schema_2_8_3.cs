/*
 * Older module JSON shapes used as deserialization targets when the stored schema predates the
 * current one. Module_2_8_3 reuses every base Module property but swaps in the older
 * security-function element type, and OpEnvSwFwHyTestedPre2_8_3 does the same for version strings.
 */
using CmvpModule.Services;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule.DTOs;

public class Module_2_8_3 : Module
{
    /// <summary>
    /// The new modifier hides the base property, so secFunImplList binds to this older element type
    /// while every other property still binds on the base class.
    /// </summary>
    [JsonPropertyName("secFunImplList")]
    new public List<SecFunImpl_2_8_3> SecFunImplList { get; set; }

    public Module_2_8_3() : base()
    {
    }

}

/// <summary>
/// 2.8.3 layout of a security function implementation: one sfId and type where 2.8.4 has
/// sfTypeList.
/// </summary>
public class SecFunImpl_2_8_3
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("sfId")]
    public int SfId { get; set; }

    [JsonPropertyName("type")]
    public string Type { get; set; }

    [JsonPropertyName("description")]
    public string Description { get; set; }

    [JsonPropertyName("sfPropList")]
    public List<AlgoPropSimple> SfPropList { get; set; }

    [JsonPropertyName("algorithmList")]
    public List<AlgorithmImpl> AlgorithmList { get; set; }

    /// <summary>
    /// Strings start empty and lists start as new instances, so fields missing from the JSON stay
    /// non-null after deserialization.
    /// </summary>
    public SecFunImpl_2_8_3()
    {
        Name = "";
        SfId = 0;
        Type = "";
        Description = "";
        SfPropList = new List<AlgoPropSimple>();
        AlgorithmList = new List<AlgorithmImpl>();
    }

}

public class OpEnvSwFwHyTestedPre2_8_3 : OpEnvSwFwHyTested
{
    /// <summary>
    /// Hides the base SwFwVersions with a plain list of strings.
    /// </summary>
    [JsonPropertyName("swFwVersions")]
    new public List<string> SwFwVersions { get; set; }

    public OpEnvSwFwHyTestedPre2_8_3() : base()
    {
    }

}
