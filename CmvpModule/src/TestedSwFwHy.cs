/*
 * Describes one tested software or firmware package by its file name, version, features and
 * integrity test, all strings that default to empty. It offers a field-by-field copy and sorts by
 * package file name.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule;

public class TestedSwFwHy : IComparable
{
    [JsonPropertyName("packageFileName")]
    public string PackageFileName { get; set; }
    [JsonPropertyName("swFwVersion")]
    public string SwFwVersion { get; set; }
    [JsonPropertyName("features")]
    public string Features { get; set; }
    [JsonPropertyName("integrityTest")]
    public string IntegrityTest { get; set; }
    public TestedSwFwHy()
    {
        PackageFileName = "";
        SwFwVersion = "";
        Features = "";
        IntegrityTest = "";
    }
    public TestedSwFwHy(TestedSwFwHy other)
    {
        this.PackageFileName = other.PackageFileName;
        this.SwFwVersion = other.SwFwVersion;
        this.Features = other.Features;
        this.IntegrityTest = other.IntegrityTest;
    }

    /// <summary>
    /// Explicit implementation, so it is only reachable through IComparable, for example by
    /// List.Sort. The cast throws for other types, and a null argument throws when its
    /// PackageFileName is read.
    /// </summary>
    int IComparable.CompareTo(object? obj)
    {
        var other = (TestedSwFwHy)obj;
        return string.Compare(this.PackageFileName, other.PackageFileName);
    }
}
