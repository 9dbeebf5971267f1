/*
 * Generic service that loads one named resource from the provider, deserializes its main list into
 * List<T>, and records that resource's date and version. Subclasses set the name with
 * SetResourceName in their constructors, and LoadData uses whatever name is set when it is called.
 * It reports no version strings, so the resource manager's combined version list leaves these
 * resources out.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using CmvpResources.Providers;
using System.Text.Json.Serialization;
using System.Linq.Dynamic.Core.CustomTypeProviders;

namespace CmvpResources.Services
{
    /// <summary>
    /// Marks the type so that System.Linq.Dynamic.Core expressions may refer to it.
    /// </summary>
    [DynamicLinqType]
    public class ResourceDataService<T> : ICmvpService
    {
        private readonly IResourceDataProvider _resourceProvider;
        private List<T> _resourceMainList;
        private string _resourceDate;
        private string _resourceVersion;
        private string _resourceName;

        public string ResourceDate => _resourceDate;
        public string ResourceVersion => _resourceVersion;

        public List<T> MainList => _resourceMainList;

        public ResourceDataService(IResourceDataProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void SetResourceName(string resourceName)
        {
            _resourceName = resourceName;
        }

        public void LoadData()
        {
            JsonElement mainList = _resourceProvider.GetResourceDataMainList(_resourceName);
            _resourceMainList = JsonSerializer.Deserialize<List<T>>(mainList);
            _resourceDate = _resourceProvider.GetResourceDataDate(_resourceName);
            _resourceVersion = _resourceProvider.GetResourceDataVersion(_resourceName);
        }

        public void UpdateData()
        {
            // The resource is updated first and then reloaded, so the list, date and version all
            // come from the refreshed resource.
            _resourceProvider.UpdateResourceData(_resourceName);
            LoadData();
        }

        public List<string> GetVersionDates()
        {
            return new List<string> {};
        }
    }
}
