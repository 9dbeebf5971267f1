/*
 * Describes a role by name, type, operator type and a list of authentication methods, serialized
 * to JSON. The copy constructor gives the copy its own method list through ToList, and roles sort
 * by Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class Role : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("operatorType")]
        public string OperatorType { get; set; }

        [JsonPropertyName("authMethodList")]
        public List<string> AuthMethodList { get; set; }

        public Role()
        {
            Name = "";
            Type = "";
            OperatorType = "";
            AuthMethodList = new List<string>();
        }

        public Role(Role other)
        {
            Name = other.Name;
            Type = other.Type;
            OperatorType = other.OperatorType;
            AuthMethodList = other.AuthMethodList.ToList();
        }
        /// <summary>
        /// string.Compare is case-sensitive here, so "admin" and "Admin" are ordered against each
        /// other and never compare as 0.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            Role other = (Role)obj;
            return string.Compare(Name, other.Name);
        }
    }
}
