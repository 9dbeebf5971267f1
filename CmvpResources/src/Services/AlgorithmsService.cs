/*
 * Loads five related lists through the resource provider and answers lookups that join them by ID:
 * canonical algorithms, security functions, the internal security function list,
 * function-to-algorithm mappings and CVL mappings. A function abbreviation resolves to an SfId, a
 * mapping gives algorithm IDs, and the algorithm list gives display names. A miss returns 0 or an
 * empty string instead of throwing, and NameIdMatch uses those same markers to reconcile an ID
 * with a name. Every query reads the lists filled by LoadData, so LoadData or UpdateData must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using CmvpResources.Models;
using CmvpResources.Providers;

namespace CmvpResources.Services;

public class AlgorithmsService : ICmvpService
{
    private List<Algorithms> _algorithms;
    private List<SecurityFunctionsInternal> _securityFunctionsInternal;
    private List<SecurityFunction> _securityFunctions;
    private List<SecurityFunctionMapping> _securityFunctionMappings;
    private List<CvlMapping> _cvlMappings;
    /// <summary>
    /// Holds one "version - date" string per resource. The same list instance is handed out by
    /// GetVersionDates and rebuilt in place by each load.
    /// </summary>
    private List<string> _versionDates;
    
    private readonly IResourceDataProvider _resourceDataProvider;

    public AlgorithmsService(IResourceDataProvider resourceDataProvider)
    {
        _resourceDataProvider = resourceDataProvider;
        _versionDates = new List<string>();
    }

    public void LoadData()
    {
        // Each list is replaced as a whole by deserializing the JSON element that the provider
        // returns for that resource's main list.
        _algorithms = JsonSerializer.Deserialize<List<Algorithms>>(_resourceDataProvider.GetResourceDataMainList("CanonicalAlgorithms"));
        _securityFunctions = JsonSerializer.Deserialize<List<SecurityFunction>>(_resourceDataProvider.GetResourceDataMainList("SecurityFunctions"));
        _securityFunctionsInternal = JsonSerializer.Deserialize<List<SecurityFunctionsInternal>>(_resourceDataProvider.GetResourceDataMainList("SecurityFunctionsInternal"));
        _securityFunctionMappings = JsonSerializer.Deserialize<List<SecurityFunctionMapping>>(_resourceDataProvider.GetResourceDataMainList("SecurityFunctionMappings"));
        _cvlMappings = JsonSerializer.Deserialize<List<CvlMapping>>(_resourceDataProvider.GetResourceDataMainList("CvlMappings"));
        
        // The list is cleared before refilling, so repeated loads do not pile up entries. Callers
        // already holding this list see the new contents.
        _versionDates.Clear();
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("CanonicalAlgorithms") + " - " + _resourceDataProvider.GetResourceDataDate("CanonicalAlgorithms"));
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("SecurityFunctions") + " - " + _resourceDataProvider.GetResourceDataDate("SecurityFunctions"));
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("SecurityFunctionsInternal") + " - " + _resourceDataProvider.GetResourceDataDate("SecurityFunctionsInternal"));
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("SecurityFunctionMappings") + " - " + _resourceDataProvider.GetResourceDataDate("SecurityFunctionMappings"));
        _versionDates.Add(_resourceDataProvider.GetResourceDataVersion("CvlMappings") + " - " + _resourceDataProvider.GetResourceDataDate("CvlMappings"));
    }

    public void UpdateData()
    {
        // All five resources are updated before any is reloaded, so LoadData reads the refreshed
        // set together.
        _resourceDataProvider.UpdateResourceData("CanonicalAlgorithms");
        _resourceDataProvider.UpdateResourceData("SecurityFunctions");
        _resourceDataProvider.UpdateResourceData("SecurityFunctionsInternal");
        _resourceDataProvider.UpdateResourceData("SecurityFunctionMappings");
        _resourceDataProvider.UpdateResourceData("CvlMappings");
        LoadData();
    }

    public List<string> GetVersionDates()
    {
        return _versionDates;
    }
    
    public List<string> GetCanonicalAlgorithms()
    {
        return _algorithms.Select(e => e.AlgoDisplayName).ToList();
    }
    
    public List<string> GetCanonicalAlgorithmsAndIds()
    {
        return _algorithms.Select(e => e.AlgoDisplayName + "-" + e.CanonicalAlgorithmId).ToList();
    }

    public List<string> GetSecurityFunctionsInternal()
    {
        // Sorted by SfOrder only; OrderBy is stable, so ties keep their stored order, and
        // SfSubOrder is not used.
        return _securityFunctionsInternal.OrderBy(x => x.SfOrder).Select(e => e.SfAbbrev).ToList();
    }

    public List<string> GetSecurityFunctionsInternalAndIds()
    {
        // Unlike GetSecurityFunctionsInternal, this list is not sorted. Each entry is the
        // abbreviation, a dash and the ID; abbreviation X with SfId 3 gives "X-3".
        return _securityFunctionsInternal.Select(e => e.SfAbbrev + "-" + e.SfId).ToList();
    }

    public List<string> GetAlgosInSecurityFunction(string sfAbbrev)
    {
        List<string> sfAlgoList = new List<string>();
            
        // The abbreviation is resolved in the SecurityFunctions list, not the internal list. An
        // unknown abbreviation gives 0, which then matches only mappings whose SfId is 0.
        int selSfId = GetSfIdFromName(sfAbbrev);

        foreach (SecurityFunctionMapping tempSfMap in _securityFunctionMappings.FindAll(x => x.SfId == selSfId))
        {
            // An algorithm ID missing from the algorithm list adds an empty string instead of
            // being skipped. Output follows mapping order.
            sfAlgoList.Add(GetAlgoNameFromId(tempSfMap.CanonicalAlgorithmId));
        }

        return sfAlgoList;
    }

    public int GetPubIdFromAlgoId(int algoId)
    {
        // When several mappings name the algorithm, the first one supplies the publication; 0
        // means there is no mapping.
        var map = _securityFunctionMappings.Find(x => x.CanonicalAlgorithmId == algoId);
        if (map == null)
            return 0;
            
        return map.PublicationId;
    }

    public SecurityFunctionsInternal GetSF(string algoDisplayName)
    {
        // The name match is exact and case-sensitive. Each step returns null when its link is
        // missing, and only the first mapping for the algorithm is followed.
        var algo = _algorithms.Find(x => x.AlgoDisplayName.Equals(algoDisplayName));
        if (algo == null)
        {
            return null;
        }
        
        int algoId = algo.CanonicalAlgorithmId;
        
        var map = _securityFunctionMappings.Find(x => x.CanonicalAlgorithmId.Equals(algoId));
        if (map == null)
        {
            return null;
        }
            
        // The result comes from the internal list, so it carries the display-order fields; it is
        // null when no internal entry has the mapped SfId.
        return _securityFunctionsInternal.Find(x => x.SfId == map.SfId);
    }

    public int GetSfIdFromName(string sfName)
    {
        // Matching is exact and case-sensitive. 0 serves as the not-found value, the same marker
        // NameIdMatch treats as a blank ID.
        var sfunc = _securityFunctions.Find(x => x.SfAbbrev.Equals(sfName));
        if (sfunc == null)
            return 0;
            
        return sfunc.SfId;
    }
        
    public string GetSfNameFromId(int sfId)
    {
        var sfunc = _securityFunctions.Find(x => x.SfId == sfId);
        if (sfunc == null)
            return "";
            
        return sfunc.SfAbbrev;
    }

    public int GetAlgoIdFromName(string algoName)
    {
        var algo = _algorithms.Find(x => x.AlgoDisplayName.Equals(algoName));
        if (algo == null)
            return 0;
            
        return algo.CanonicalAlgorithmId;
    }

    public string GetAlgoNameFromId(int algoId)
    {
        var algo = _algorithms.Find(x => x.CanonicalAlgorithmId == algoId);
        if (algo == null)
            return "";
            
        return algo.AlgoDisplayName;
    }

    public bool IsCvl(int algoId)
    {
        // True when any CVL mapping names the algorithm; GetCvlProp returns the Capability of the
        // first such mapping, or 0.
        return _cvlMappings.Any(x => x.CanonicalAlgorithmId == algoId);
    }

    public int GetCvlProp(int algoId)
    {
        var cvlItem = _cvlMappings.Find(x => x.CanonicalAlgorithmId == algoId);
        if(cvlItem is null)
            return 0;
            
        return cvlItem.Capability;
    }
    
    /// <summary>
    /// Returns the ID and name (either may have been filled in), whether the pair is valid, whether
    /// a blank side was filled, and a message.
    /// </summary>
    public (int id, string name, bool matched, bool updated, string msg) NameIdMatch(int id, string name, string matchType)
    {
        bool idBlank = false;
        bool nameBlank = false;
        bool valid = false;
        bool updated = false;
        string reason = "";

        // name must not be null; a name made only of spaces becomes blank here.
        name = name.Trim();
        Func<string, int> getIdDelegate;
        Func<int, string> getNameDelegate;

        // The match type is case-sensitive: only "SF" and "ALGO" choose a lookup pair, and any
        // other value returns at once with matched false.
        if (matchType.Equals("SF"))
        {
            getIdDelegate = GetSfIdFromName;
            getNameDelegate = GetSfNameFromId;
        }
        else if (matchType.Equals("ALGO"))
        {
            getIdDelegate = GetAlgoIdFromName;
            getNameDelegate = GetAlgoNameFromId;
        }
        else
        {
            return (0, "", false, false, "Invalid Match Type");
        }

        // 0 and the empty string are the blank markers, the same values the lookup methods return
        // on a miss.
        if (id == 0)
            idBlank = true;

        if (name.Equals(""))
            nameBlank = true;

        // Example with ALGO: id 0 and name "AES" look up the ID. If it is found as 7, the result
        // is (7, "AES", true, true, "ID blank for Name: AES"); otherwise id stays 0 and matched is
        // false.
        if (idBlank && !nameBlank)
        {
            id = getIdDelegate(name);
            if (id != 0)
            {
                valid = true;
                updated = true;
                reason = "ID blank for Name: " + name;
            }
            else
                reason = "No matching ID for Name: " + name;
        }
        else if (nameBlank && !idBlank)
        {
            name = getNameDelegate(id);
            if (!name.Equals(""))
            {
                valid = true;
                updated = true;
                reason = "Name blank for ID: " + id;
            }
            else
                reason = "No matching Name for ID: " + id;
        }
        else if (!idBlank && !nameBlank)
        {
                
            // Both sides are given, so the name must equal the stored name for the ID exactly.
            // Nothing is filled in, so updated stays false even when the pair matches.
            if ( name.Equals( getNameDelegate(id) ) )
                valid = true;
            else
                reason = "Name and ID mismatch: " + name + ":" + id;
        }
        else
        {
            // Reached only when id is 0 and the trimmed name is empty.
            reason = "Both values are empty";
        }

        return (id, name, valid, updated, reason);
    }
}
