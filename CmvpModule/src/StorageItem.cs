/*
 * Places an item in a named storage area with a format and an algorithm name. Ssp keeps a list of
 * these and copies each one through the copy constructor here. Items sort by AreaName.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class StorageItem : IComparable
    {
        [JsonPropertyName("areaName")]
        public string AreaName { get; set; }

        [JsonPropertyName("format")]
        public string Format { get; set; }

        [JsonPropertyName("algorithmName")]
        public string AlgorithmName { get; set; }

        public StorageItem()
        {
            AreaName = "";
            Format = "";
            AlgorithmName = "";
        }
        public StorageItem(StorageItem other)
        {
            AreaName = other.AreaName;
            Format = other.Format;
            AlgorithmName = other.AlgorithmName;
        }

        int IComparable.CompareTo(object? obj)
        {
            StorageItem other = (StorageItem)obj;
            return string.Compare(AreaName, other.AreaName);
        }

        /// <summary>
        /// Shows only AreaName and Format, for example "RAM - Plaintext"; AlgorithmName is left
        /// out.
        /// </summary>
        public override string ToString()
        {
            return AreaName + " - " + Format;
        }
    }
}
