/*
 * Queries the list of supplemental questions loaded under the resource name SupplementalItems
 * through the ResourceDataService base class and its MainList. Lookups by SuppId take the first
 * match and return an empty string, 0 or null when none matches. The DynamicLinqType attribute
 * lets System.Linq.Dynamic.Core expressions refer to this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Linq.Dynamic.Core;
using System.Text.Json.Nodes;

using CmvpResources.Providers;
using CmvpResources.Models;

namespace CmvpResources.Services {
    [System.Linq.Dynamic.Core.CustomTypeProviders.DynamicLinqType]
    public class SupplementalItemService : ResourceDataService<SupplementalItem> {
        public SupplementalItemService(IResourceDataProvider resourceProvider) : base(resourceProvider) {
            SetResourceName("SupplementalItems");
        }
        public List<string> GetSuppList() {
            return MainList.Select(e => e.Name).ToList();
        }
        public string GetQuestionFromId(int suppId) {
            SupplementalItem item = MainList.Find(x => x.SuppId == suppId);
            if (item != null) {
                return item.Question;
            }
            return "";
        }
        /// <summary>
        /// A result of 0 also stands for no item with this SuppId.
        /// </summary>
        public int GetSectionIdFromSuppId(int suppId) {
            SupplementalItem item = MainList.Find(x => x.SuppId == suppId);
            if (item == null) {
                return 0;
            }
            return item.SectionId;
        }
        public SupplementalItem? GetSupplementalItem(int suppId) {
            return MainList.Find(x => x.SuppId == suppId);
        }

        /// <summary>
        /// Returns copies, not the stored items, of each item whose SuppId is absent from
        /// suppIdList: with stored ids 1, 2 and 3 and list [2], copies of items 1 and 3 come back
        /// in MainList order.
        /// </summary>
        public List<SupplementalItem> GetMissing(List<int> suppIdList) {
            List<SupplementalItem> missingList = new List<SupplementalItem>();
            foreach (SupplementalItem item in MainList) {
                if (!suppIdList.Contains(item.SuppId)) {
                    SupplementalItem newItem = new SupplementalItem();
                    newItem.SuppId = item.SuppId;
                    newItem.Name = item.Name;
                    newItem.Question = item.Question;
                    newItem.SectionId = item.SectionId;
                    newItem.Order = item.Order;
                    missingList.Add(newItem);
                }
            }
            return missingList;
        }
    }
}
