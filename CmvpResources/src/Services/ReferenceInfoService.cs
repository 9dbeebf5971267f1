/*
 * Reference list loaded through the generic service under the resource name ReferenceInfoList.
 * Lookups take strings of the form id>location and match only the ID part. GetReferenceInfoList
 * builds new entries that carry the location.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using CmvpResources.Models;
using CmvpResources.Providers;

namespace CmvpResources.Services
{
    public class ReferenceInfoService : ResourceDataService<ReferenceInfo>
    {
        public ReferenceInfoService(IResourceDataProvider resourceProvider) : base(resourceProvider)
        {
            SetResourceName("ReferenceInfoList");
        }

        public ReferenceInfo? GetRefInfo(string referenceString)
        {
            // Only the text before the first '>' is compared, exactly and case-sensitively, so
            // "R1>p.4" finds entry R1.
            string[] referenceParts = referenceString.Split('>');
            return MainList.Find(x => x.ReferenceId.Equals(referenceParts[0]));
        }

        public List<ReferenceInfo> GetReferenceInfoList(List<string> idDataList)
        {
            List<ReferenceInfo> refList = new List<ReferenceInfo>();
            
            foreach (var idData in idDataList)
            {
                // Text after a second '>' is dropped, since only parts 0 and 1 are read.
                string[] idDataParts = idData.Split('>');
                string id = idDataParts[0];
                string? locationData = "";
                if (idDataParts.Length > 1)
                {
                    locationData = idDataParts[1];
                }

                var refData = GetRefInfo(id);

                if (refData != null)
                {
                    var refDataNew = new ReferenceInfo(refData);
                    // The input location fills LocationData only when the entry has none, but it
                    // is always appended to Name when present; "R1>p.4" gives a name ending in
                    // ">p.4". These edits go to the object built by new ReferenceInfo(refData),
                    // not to refData itself.
                    if(string.IsNullOrEmpty(refDataNew.LocationData))
                        refDataNew.LocationData = locationData;

                    if (!string.IsNullOrEmpty(locationData))
                    {
                        refDataNew.Name += ">" + locationData;
                    }
                    // IDs without a matching entry are skipped, so the result can be shorter than
                    // the input.
                    refList.Add(refDataNew);
                }
            }

            return refList;
        }
    }
}
