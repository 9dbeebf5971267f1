/*
 * Groups SspAccess entries under one role name. The copy constructor rebuilds every entry through
 * the SspAccess copy constructor, so the copy's access lists are separate from the source's.
 * ContainsSsp looks up a name, and ToString prints the role followed by each entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class RoleSspAccess : IComparable
    {
        [JsonPropertyName("roleName")]
        public string RoleName { get; set; }

        [JsonPropertyName("sspAccessList")]
        public List<SspAccess> SspAccessList { get; set; }

        public RoleSspAccess()
        {
            RoleName = "";
            SspAccessList = new List<SspAccess>();
        }

        public RoleSspAccess(RoleSspAccess other)
        {
            RoleName = other.RoleName;
            SspAccessList = other.SspAccessList.ConvertAll(x => new SspAccess(x));   // x -> new SspAccess(x) (defines converter function)
        }
        /// <summary>
        /// Linear scan using ordinal, case-sensitive Equals; an empty list gives false.
        /// </summary>
        public bool ContainsSsp(string sspName)
        {
            foreach (SspAccess sa in SspAccessList)
            {
                if (sa.SspName.Equals(sspName))
                {
                    return true;
                }
            }

            return false;
        }
        int IComparable.CompareTo(object? obj)
        {
            RoleSspAccess other = (RoleSspAccess)obj;
            return string.Compare(RoleName, other.RoleName);
        }

        /// <summary>
        /// Role "Admin" with one entry K1 [Read, Write] prints "Admin", a newline, then "  K1 -
        /// Read, Write" from SspAccess.ToString.
        /// </summary>
        public override string ToString()
        {
            return RoleName + Environment.NewLine + string.Join(Environment.NewLine, SspAccessList);
        }
    }
}
