/*
 * Publication list loaded through the generic service under the resource name Publications.
 * GetPubNameFromPubId maps an ID to its name and gives an empty string when no entry matches.
 */
using System.Text.Json;
using CmvpResources.Models;
using CmvpResources.Providers;

namespace CmvpResources.Services
{
    public class PublicationsService : ResourceDataService<Publication> {

        public PublicationsService(IResourceDataProvider resourceProvider) : base(resourceProvider)
        {
            SetResourceName("Publications");
        }

        public string GetPubNameFromPubId(int pubId)
        {
            var pub = MainList.Find(x => x.PublicationId == pubId);
            if (pub == null)
                return "";
            return pub.Name;
        }
    }
}
