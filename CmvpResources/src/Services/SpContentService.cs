/*
 * Loads table format descriptions and special content entries from the resource provider, keeps
 * their version strings, and serves them. It reads the same TableFormat resource name as
 * ModReviewViewService but keeps its own deserialized list. Unlike that service, an unknown table
 * name here throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using CmvpResources.Models;
using CmvpResources.Providers;

namespace CmvpResources.Services;

public class SpContentService : ICmvpService
{
    private List<TableFormatInfo> _tableFormatInfoList;
    private List<SpContentInfo> _spContentList;
    private List<string> _versionDates;
    private readonly IResourceDataProvider _resourceDataProvider;

    public SpContentService(IResourceDataProvider resourceDataProvider)
    {
        _resourceDataProvider = resourceDataProvider;
        _versionDates = new List<string>();
    }

    public void LoadData()
    {
        _tableFormatInfoList = JsonSerializer.Deserialize<List<TableFormatInfo>>(_resourceDataProvider.GetResourceDataMainList("TableFormat"));
        _spContentList = JsonSerializer.Deserialize<List<SpContentInfo>>(_resourceDataProvider.GetResourceDataMainList("SpContentInfo"));
        _versionDates.Clear();
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("TableFormat") + " - " + _resourceDataProvider.GetResourceDataDate("TableFormat"));
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("SpContentInfo") + " - " + _resourceDataProvider.GetResourceDataDate("SpContentInfo"));
    }

    public void UpdateData()
    {
        // Both resources are updated before LoadData reloads them.
        _resourceDataProvider.UpdateResourceData("TableFormat");
        _resourceDataProvider.UpdateResourceData("SpContentInfo");
        LoadData();
    }

    public List<string> GetVersionDates()
    {
        return _versionDates;
    }

    public List<SpContentInfo> GetSpContentList()
    {
        // Returns the stored list itself, so changes a caller makes stay in this service's data
        // until the next load.
        return _spContentList;
    }

    public TableFormatInfo GetTableFormatInfo(string tableName)
    {
        // The == comparison on strings is ordinal and case-sensitive, the same as the Equals used
        // in the other table lookups.
        var info = _tableFormatInfoList.Find(x => x.TableName == tableName);
        if (info == null)
        {
            throw new Exception("No table format info found for table: " + tableName);
        }

        return info;
    }
}
