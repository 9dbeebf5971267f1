/*
 * Holds one service entry with a name, a description, a role and a list of algorithm strings,
 * mapped to JSON through the attribute names. A new instance has no null members, the copy
 * constructor gives the copy its own list, and entries sort by Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class NonApprovedService : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("nonApprovedAlgoList")]
        public List<string> NonApprovedAlgoList { get; set; }

        [JsonPropertyName("role")]
        public string Role { get; set; }

        public NonApprovedService()
        {
            Name = "";
            Description = "";
            NonApprovedAlgoList = new List<string>();
            Role = "";
        }

        public NonApprovedService(NonApprovedService other)
        {
            Name = other.Name;
            Description = other.Description;
            NonApprovedAlgoList = other.NonApprovedAlgoList.ConvertAll(x => x);   // x -> x (defines converter function)
            Role = other.Role;
        }

        /// <summary>
        /// obj must be a non-null NonApprovedService: any other type makes the cast throw
        /// InvalidCastException, and null fails on other.Name.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            NonApprovedService other = (NonApprovedService)obj;
            return string.Compare(Name, other.Name);
        }
    }
}
