/*
 * Pairs an operating system with a hardware platform for JSON storage, with empty-string defaults,
 * a field-by-field copy constructor and ordering by OperatingSystem.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class OpEnvSwFwHyVA : IComparable
    {
        [JsonPropertyName("operatingSystem")]
        public string OperatingSystem { get; set; }

        [JsonPropertyName("hardwarePlatform")]
        public string HardwarePlatform { get; set; }

        public OpEnvSwFwHyVA()
        {
            OperatingSystem = "";
            HardwarePlatform = "";
        }

        public OpEnvSwFwHyVA(OpEnvSwFwHyVA other)
        {
            OperatingSystem = other.OperatingSystem;
            HardwarePlatform = other.HardwarePlatform;
        }

        /// <summary>
        /// Uses culture-sensitive string.Compare, so "Linux" sorts before "Windows", and a null
        /// OperatingSystem sorts before any string.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            OpEnvSwFwHyVA other = (OpEnvSwFwHyVA)obj;
            return string.Compare(OperatingSystem, other.OperatingSystem);
        }
    }
}
