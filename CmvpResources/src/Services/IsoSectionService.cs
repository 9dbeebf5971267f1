/*
 * ISO section list loaded through the generic service under the resource name IsoSections. It
 * offers two lookups by SectionId, and each returns an empty string when no section matches.
 * LoadData must have run, since both lookups read MainList.
 */
using System.Linq;
using System.Text.Json;
using CmvpResources.Models;
using CmvpResources.Providers;

namespace CmvpResources.Services
{
    public class IsoSectionService : ResourceDataService<IsoSection>
    {
        public IsoSectionService(IResourceDataProvider resourceProvider) : base(resourceProvider)
        {
            SetResourceName("IsoSections");
        }

        public string GetUpperName(int idNum)
        {
            // ID 0 means no section and is answered without searching.
            if (idNum == 0)
                return "";
            
            var isoInfo = MainList.FirstOrDefault(x => x.SectionId == idNum);
            
            if (isoInfo == null)
                return "";
            
            return isoInfo.SectionNameUpper;
        }

        public string GetSectionNumNameFromSectionId(int sectionId)
        {
            var isoInfo = MainList.Find(x => x.SectionId == sectionId);
            if (isoInfo == null)
            {
                return "";
            }
            
            // The result is the section number, a dash and the section name; number 7 named Ports
            // gives "7-Ports".
            return isoInfo.SectionNum + "-" + isoInfo.SectionName;
        }
    }


}
