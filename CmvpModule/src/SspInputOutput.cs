/*
 * Records one named input/output entry with from and to values, format, distribution and entry
 * types, and a RelatedSFI string, all JSON-bound. The default constructor sets all seven strings
 * to empty, the copy constructor copies them across, and entries sort by Name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class SspInputOutput : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("from")]
        public string From { get; set; }

        [JsonPropertyName("to")]
        public string To { get; set; }

        [JsonPropertyName("formatType")]
        public string FormatType { get; set; }

        [JsonPropertyName("distributionType")]
        public string DistributionType { get; set; }

        [JsonPropertyName("entryType")]
        public string EntryType { get; set; }

        [JsonPropertyName("relatedSFI")]
        public string RelatedSFI { get; set; }

        public SspInputOutput()
        {
            Name = "";
            From = "";
            To = "";
            FormatType = "";
            DistributionType = "";
            EntryType = "";
            RelatedSFI = "";
        }

        public SspInputOutput(SspInputOutput other)
        {
            Name = other.Name;
            From = other.From;
            To = other.To;
            FormatType = other.FormatType;
            DistributionType = other.DistributionType;
            EntryType = other.EntryType;
            RelatedSFI = other.RelatedSFI;
        }

        /// <summary>
        /// obj must be a non-null SspInputOutput. Entries are ordered by Name alone, so two with
        /// the same Name but different From or To compare as 0.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            SspInputOutput other = (SspInputOutput)obj;
            return string.Compare(Name, other.Name);
        }
    }
}
