/*
 * Describes a zeroization method with its description, rationale and operator-initiation value,
 * all stored as JSON strings. Instances default to empty strings, copy field by field and sort by
 * Method.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class SspZeroization : IComparable
    {
        [JsonPropertyName("method")]
        public string Method { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("rationale")]
        public string Rationale { get; set; }

        [JsonPropertyName("operatorInitiation")]
        public string OperatorInitiation     { get; set; }   // Yes/No/N/A drop-down

        /// <summary>
        /// Empty strings keep every property non-null, so a new entry serializes with "" rather
        /// than null.
        /// </summary>
        public SspZeroization()
        {
            Method = "";
            Description = "";
            Rationale = "";
            OperatorInitiation = "";
        }

        public SspZeroization(SspZeroization other)
        {
            Method = other.Method;
            Description = other.Description;
            Rationale = other.Rationale;
            OperatorInitiation = other.OperatorInitiation;
        }

        /// <summary>
        /// Culture-sensitive string.Compare on Method; a null Method sorts before any string.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            SspZeroization other = (SspZeroization)obj;
            return string.Compare(Method, other.Method);
        }
    }
}
