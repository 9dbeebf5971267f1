/*
 * Describes one SSP through JSON-bound text fields for description, size, strength, type, storage
 * duration and category. It also holds string lists for generated-by, established-by, used-by,
 * input/output and zeroization, a list of StorageItem placements and a list of RelatedSsp links.
 * The default constructor leaves no field null. The copy constructor gives the copy fresh lists
 * and fresh StorageItem and RelatedSsp objects. Instances sort by Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class Ssp : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("size")]
        public string Size { get; set; }

        [JsonPropertyName("strength")]
        public string Strength { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("generatedByList")]
        public List<string> GeneratedByList { get; set; }

        [JsonPropertyName("establishedByList")]
        public List<string> EstablishedByList { get; set; }

        [JsonPropertyName("usedByList")]
        public List<string> UsedByList { get; set; }

        [JsonPropertyName("inputOutputList")]
        public List<string> InputOutputList { get; set; }

        [JsonPropertyName("storageItemList")]
        public List<StorageItem> StorageItemList { get; set; }

        [JsonPropertyName("storageDuration")]
        public string StorageDuration { get; set; }

        [JsonPropertyName("zeroizationList")]
        public List<string> ZeroizationList { get; set; }

        [JsonPropertyName("category")]
        public string Category { get; set; }

        [JsonPropertyName("relatedSspList")]
        public List<RelatedSsp> RelatedSspList { get; set; }

        /// <summary>
        /// The copy constructor calls ConvertAll on each of the source's lists, so it needs all of
        /// them to be non-null, which instances built here satisfy.
        /// </summary>
        public Ssp()
        {
            Name = "";
            Description = "";
            Size = "";
            Strength = "";
            Type = "";
            GeneratedByList = new List<string>();
            EstablishedByList = new List<string>();
            UsedByList = new List<string>();
            InputOutputList = new List<string>();
            StorageItemList = new List<StorageItem>();
            StorageDuration = "";
            ZeroizationList = new List<string>();
            Category = "";
            RelatedSspList = new List<RelatedSsp>();
        }

        /// <summary>
        /// String lists are copied shallowly, which is enough because strings are immutable.
        /// StorageItem and RelatedSsp objects are mutable, so each is rebuilt through its own copy
        /// constructor; editing the copy's storage items or relations therefore leaves the source
        /// unchanged.
        /// </summary>
        public Ssp(Ssp other)
        {
            Name = other.Name;
            Description = other.Description;
            Size = other.Size;
            Strength = other.Strength;
            Type = other.Type;
            GeneratedByList = other.GeneratedByList.ConvertAll(x => x);   // x -> x (defines converter function)
            EstablishedByList = other.EstablishedByList.ConvertAll(x => x);   // x -> x (defines converter function)
            UsedByList = other.UsedByList.ConvertAll(x => x);   // x -> x (defines converter function)
            InputOutputList = other.InputOutputList.ConvertAll(x => x);   // x -> x (defines converter function)
            StorageItemList = other.StorageItemList.ConvertAll(x => new StorageItem(x));   // x -> new StorageItem(x) (defines converter function)
            StorageDuration = other.StorageDuration;
            ZeroizationList = other.ZeroizationList.ConvertAll(x => x);   // x -> x (defines converter function)
            Category = other.Category;
            RelatedSspList = other.RelatedSspList.ConvertAll(x => new RelatedSsp(x));   // x -> new RelatedSsp(x) (defines converter function)
        }

        /// <summary>
        /// Orders by Name only; for example "AES key" sorts before "HMAC key".
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            Ssp other = (Ssp)obj;
            return string.Compare(Name, other.Name);
        }
    }
}
