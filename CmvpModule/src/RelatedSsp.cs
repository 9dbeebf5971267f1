/*
 * Links one SSP name to a relationship text, with JSON binding, empty defaults, a copy
 * constructor, ordering by SspName and a one-line text form.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class RelatedSsp : IComparable
    {
        [JsonPropertyName("sspName")]
        public string SspName { get; set; }

        [JsonPropertyName("relationship")]
        public string Relationship { get; set; }

        public RelatedSsp()
        {
            SspName = "";
            Relationship = "";
        }

        public RelatedSsp(RelatedSsp other)
        {
            SspName = other.SspName;
            Relationship = other.Relationship;
        }

        int IComparable.CompareTo(object? obj)
        {
            RelatedSsp other = (RelatedSsp)obj;
            return string.Compare(SspName, other.SspName);
        }

        /// <summary>
        /// SspName "K1" and Relationship "derived from K2" give "K1: derived from K2".
        /// </summary>
        public override string ToString()
        {
            return SspName + ": " + Relationship;
        }
    }
}
