namespace CmvpResources.Providers;

using System;
using System.Collections.Generic;
using System.Text.Json;

public interface IResourceDataProvider
{

    void OpenGroup();
    JsonElement GetResourceDataMainList(string resourceDataName);
    string GetResourceDataAllString(string resourceDataName);
    /// <summary>
    /// Returns a single property's values as strings, one per main-list entry.
    /// </summary>
    List<String> GetResourceDataMainListColumn(string listName, string propertyName);
    /// <summary>
    /// The date comes back as a raw string, so callers must parse it themselves.
    /// </summary>
    String GetResourceDataDate(string resourceDataName);
    String GetResourceDataVersionOnly(string resourceDataName);
    String GetResourceDataVersion(string resourceDataName);
    void UpdateResourceData(String resourceDataName);
}
