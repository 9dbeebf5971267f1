/*
 * Records one SSP name with the list of access types granted on it, for JSON. It formats itself as
 * the indented line that RoleSspAccess.ToString prints under a role.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class SspAccess : IComparable
    {
        [JsonPropertyName("sspName")]
        public string SspName { get; set; }

        [JsonPropertyName("accessType")]
        public List<string> AccessType { get; set; }

        public SspAccess()
        {
            SspName = "";
            AccessType = new List<string>();
        }

        public SspAccess(SspAccess other)
        {
            SspName = other.SspName;
            AccessType = other.AccessType.ConvertAll(x => x);   // x -> x (defines converter function)
        }
        int IComparable.CompareTo(object? obj)
        {
            SspAccess other = (SspAccess)obj;
            return string.Compare(SspName, other.SspName);
        }

        /// <summary>
        /// SspName "K1" with ["R", "W"] gives "  K1 - R, W"; an empty list leaves "  K1 - ".
        /// </summary>
        public override string ToString()
        {
            return "  " + SspName + " - " + string.Join(", ", AccessType);
        }
    }
}
