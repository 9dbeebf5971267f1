/*
 * Records a mechanism with its inspection frequency and inspection guidance as three JSON-bound
 * strings; instances start empty, copy field by field and sort by Mechanism.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class PhSecMechanism : IComparable
    {
        [JsonPropertyName("mechanism")]
        public string Mechanism { get; set; }

        [JsonPropertyName("inspectFreq")]
        public string InspectFreq { get; set; }

        [JsonPropertyName("inspectGuidance")]
        public string InspectGuidance { get; set; }

        public PhSecMechanism()
        {
            Mechanism = "";
            InspectFreq = "";
            InspectGuidance = "";
        }

        public PhSecMechanism(PhSecMechanism other)
        {
            Mechanism = other.Mechanism;
            InspectFreq = other.InspectFreq;
            InspectGuidance = other.InspectGuidance;
        }

        /// <summary>
        /// obj must be a non-null PhSecMechanism: another type fails the cast with
        /// InvalidCastException, and null fails on other.Mechanism.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            PhSecMechanism other = (PhSecMechanism)obj;
            return string.Compare(Mechanism, other.Mechanism);
        }
    }
}
