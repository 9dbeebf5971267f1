/*
 * A vendor-affirmed algorithm entry with a name, an implementation name, reference text and a list
 * of simple properties. The copy constructor gives the copy its own list, so adding or removing
 * items does not affect the source. Instances sort by Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule;

public class VendorAffirmedAlgo : IComparable
{
    [JsonPropertyName("name")]
    public string Name { get; set; }
    [JsonPropertyName("algoPropList")]
    public List<AlgoPropSimple> AlgoPropList { get; set; }
    [JsonPropertyName("implName")]
    public string ImplName { get; set; }
    [JsonPropertyName("reference")]
    public string Reference { get; set; }

    public VendorAffirmedAlgo()
    {
        Name = "";
        AlgoPropList = new List<AlgoPropSimple>();
        ImplName = "";
        Reference = "";
    }

    public VendorAffirmedAlgo(VendorAffirmedAlgo other)
    {
        this.Name = other.Name;
        // ToList builds a separate list that holds the same element references as the source.
        this.AlgoPropList = other.AlgoPropList.ToList();
        this.ImplName = other.ImplName;
        this.Reference = other.Reference;
    }

    /// <summary>
    /// Compares by Name only, so two entries with equal names sort as equal. A
    /// non-VendorAffirmedAlgo argument makes the cast throw.
    /// </summary>
    int IComparable.CompareTo(object? obj)
    {
        var other = (VendorAffirmedAlgo)obj;
        return string.Compare(this.Name, other.Name);
    }
}
