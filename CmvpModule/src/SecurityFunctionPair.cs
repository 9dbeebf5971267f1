/*
 * Holds a security function as a numeric id and an abbreviation, bound to JSON. The same two
 * values are readable and writable both through the properties and through the ISecFunIdName
 * methods. Pairs sort by SfId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using CavpCertSystem;
using CmvpResources;

namespace CmvpModule
{
    public class SecurityFunctionPair : IComparable, ISecFunIdName
    {
        [JsonPropertyName("sfId")]
        public int SfId { get; set; }

        [JsonPropertyName("sfAbbrev")]
        public string SfAbbrev { get; set; }

        public SecurityFunctionPair()
        {
            SfId = 0;
            SfAbbrev = "";
        }

        public SecurityFunctionPair(SecurityFunctionPair other)
        {
            SfId = other.SfId;
            SfAbbrev = other.SfAbbrev;
        }

        public SecurityFunctionPair(int newSfId, string newSfAbbrev)
        {
            SfId = newSfId;
            SfAbbrev = newSfAbbrev;
        }

        /// <summary>
        /// Numeric ordering: id 3 sorts before id 10, whereas comparing the ids as strings would
        /// put "10" first.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            SecurityFunctionPair other = (SecurityFunctionPair)obj;
            return SfId.CompareTo(other.SfId);
        }

        /// <summary>
        /// Returns a new tuple on each call, with Item1 = SfId and Item2 = SfAbbrev.
        /// </summary>
        public Tuple<int, string> GetSecFunIdName()
        {
            return Tuple.Create(SfId, SfAbbrev);
        }

        public void SetSecFunIdName(int newId, string newName)
        {
            SfId = newId;
            SfAbbrev = newName;
        }

        public int GetSecFunId()
        {
            return SfId;
        }

        public string GetSecFunName()
        {
            return SfAbbrev;
        }
    }
}
