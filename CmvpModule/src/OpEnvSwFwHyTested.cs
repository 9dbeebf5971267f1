/*
 * Describes one tested environment as JSON-bound strings for operating system, hardware platform,
 * processors, PaaPai and hypervisor host OS, plus a list of software/firmware versions. The
 * default constructor leaves nothing null. The copy constructor duplicates the version list with
 * ToList, so adding to or removing from the copy's list leaves the source unchanged. Sorting uses
 * OperatingSystem alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class OpEnvSwFwHyTested : IComparable
    {
        [JsonPropertyName("operatingSystem")]
        public string OperatingSystem { get; set; }

        [JsonPropertyName("hardwarePlatform")]
        public string HardwarePlatform { get; set; }

        [JsonPropertyName("processors")]
        public string Processors { get; set; }

        [JsonPropertyName("paaPai")]
        public string PaaPai { get; set; }

        [JsonPropertyName("hypervisorHostOs")]
        public string HypervisorHostOs { get; set; }

        [JsonPropertyName("swFwVersionList")]
        public List<string> SwFwVersionList { get; set; }

        public OpEnvSwFwHyTested()
        {
            OperatingSystem = "";
            HardwarePlatform = "";
            Processors = "";
            PaaPai = "";
            HypervisorHostOs = "";
            SwFwVersionList = new List<string>();
        }

        public OpEnvSwFwHyTested(OpEnvSwFwHyTested other)
        {
            OperatingSystem = other.OperatingSystem;
            HardwarePlatform = other.HardwarePlatform;
            Processors = other.Processors;
            PaaPai = other.PaaPai;
            HypervisorHostOs = other.HypervisorHostOs;
            SwFwVersionList = other.SwFwVersionList.ToList();
        }

        /// <summary>
        /// Only OperatingSystem decides the order, so two environments with the same OS compare as
        /// 0 whatever their hardware or versions.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            OpEnvSwFwHyTested other = (OpEnvSwFwHyTested)obj;
            return string.Compare(OperatingSystem, other.OperatingSystem);
        }
    }
}
