/*
 * Loads a group of named resources and, for each, picks a usable file, versioned file or endpoint
 * cache, then returns its content, a column, a date or a version. OpenGroup must be called first;
 * ResourceDataProvider implements this contract.
 */
using CmvpResources.Models;

namespace CmvpResources.Providers {
    public interface IResourceDataProvider {
        void OpenGroup();
        void SetIgnoreEndpoints(bool newVal);
        ActiveResource GetActiveSource(string resourceDataName);
        string GetResourceDataAllString(string resourceDataName);
        string GetLatestVersion(string dirName, string filenameWildcard);
        System.Text.Json.JsonElement GetResourceDataMainList(string resourceDataName);
        IEnumerable<Object> GetResourceDataMainObjectList(string resourceDataName);
        List<string> GetResourceDataMainListColumn(string resourceDataName, string selColumn);
        string GetResourceDataDate(string resourceDataName);
        string GetResourceDataVersion(string resourceDataName);
        string GetResourceDataVersionOnly(string resourceDataName);
        void UpdateResourceData(string resourceDataName);
    }
}
