/*
 * Loads table format descriptions and a tree of module review view items from the resource
 * provider, keeps their version strings, and serves lookups. Table lookups scan the format list
 * for an exact table name and return null when none matches. Item lookups walk the view tree depth
 * first. LoadData must run before any lookup, and UpdateData refreshes both resources before
 * reloading.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using CmvpResources.Models;
using CmvpResources.Providers;

namespace CmvpResources.Services;

public class ModReviewViewService : ICmvpService
{
    private List<TableFormatInfo> _tableFormatInfoList;
    private List<ModuleViewItemNode> _moduleViewItemList;
    private List<string> _versionDates;
    private readonly IResourceDataProvider _resourceDataProvider;

    public ModReviewViewService(IResourceDataProvider resourceDataProvider)
    {
        _resourceDataProvider = resourceDataProvider;
        _versionDates = new List<string>();
    }

    public void LoadData()
    {
        _tableFormatInfoList = JsonSerializer.Deserialize<List<TableFormatInfo>>(_resourceDataProvider.GetResourceDataMainList("TableFormat"));
        // This list is the root level of a tree; each node holds its children in
        // ChildViewItemList.
        _moduleViewItemList = JsonSerializer.Deserialize<List<ModuleViewItemNode>>(_resourceDataProvider.GetResourceDataMainList("ModReviewViewInfo"));
        _versionDates.Clear();
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("TableFormat") + " - " + _resourceDataProvider.GetResourceDataDate("TableFormat"));
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("ModReviewViewInfo") + " - " + _resourceDataProvider.GetResourceDataDate("ModReviewViewInfo"));
    }

    public void UpdateData()
    {
        _resourceDataProvider.UpdateResourceData("TableFormat");
        _resourceDataProvider.UpdateResourceData("ModReviewViewInfo");
        LoadData();
    }

    public List<string> GetVersionDates()
    {
        return _versionDates;
    }

    public List<ModuleViewItemNode> ModuleViewItemList => _moduleViewItemList;

    public TableFormatInfo GetTableFormatInfo(string tableName)
    {
        var info = _tableFormatInfoList.Find(x => x.TableName.Equals(tableName));
        if (info == null)
        {
            return null;
        }

        return info;
    }

    /// <summary>
    /// An unknown table gives null, not an empty list, so callers must check before iterating. The
    /// same first-match scan is repeated in each table lookup.
    /// </summary>
    public List<ColumnFormatInfo> GetColumnFormatList(string tableName)
    {
        var info = _tableFormatInfoList.Find(x => x.TableName.Equals(tableName));
        if (info == null)
        {
            return null;
        }

        return info.ColumnFormatInfoList;
    }

    public List<TriggerItem> GetTriggersList(string tableName)
    {
        var info = _tableFormatInfoList.Find(x => x.TableName.Equals(tableName));
        if (info == null)
        {
            return null;
        }

        return info.TriggersList;
    }

    public string GetGroupColumnName(string tableName)
    {
        var info = _tableFormatInfoList.Find(x => x.TableName.Equals(tableName));
        if (info == null)
        {
            return null;
        }

        return info.GroupColumnName;
    }
    
    public ModuleViewItemNode GetItemNode(string itemId)
    {
        return GetNodeFromId(itemId, _moduleViewItemList);
    }

    /// <summary>
    /// Searches depth first, testing each node before its children and siblings in list order, so
    /// the first match in that order wins when ViewName values repeat. Example: with roots A
    /// (children B, C) and D, a search for "C" checks A, B and C, then stops before D.
    /// </summary>
    private ModuleViewItemNode GetNodeFromId(string nameId, List<ModuleViewItemNode> nodeList)
    {
        foreach (var child in nodeList)
        {
            if (child.ViewName.Equals(nameId))
            {
                return child;
            }

            // Children are walked without a null check, so every node needs a non-null
            // ChildViewItemList, which may be empty.
            var found = GetNodeFromId(nameId, child.ChildViewItemList);
            if(found != null)
                return found;
        }

        return null;
    }
}
