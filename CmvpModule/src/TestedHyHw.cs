/*
 * Carries the same five JSON-bound strings as TestedHw under identical JSON names, as a separate
 * type. Defaults are empty strings, the copy constructor copies field by field, and instances sort
 * by ModelPartNum.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class TestedHyHw : IComparable
    {
        [JsonPropertyName("modelPartNum")]
        public string ModelPartNum { get; set; }

        [JsonPropertyName("hwVersion")]
        public string HwVersion { get; set; }

        [JsonPropertyName("fwVersion")]
        public string FwVersion { get; set; }

        [JsonPropertyName("processors")]
        public string Processors { get; set; }

        [JsonPropertyName("features")]
        public string Features { get; set; }

        public TestedHyHw()
        {
            ModelPartNum = "";
            HwVersion = "";
            FwVersion = "";
            Processors = "";
            Features = "";
        }

        public TestedHyHw(TestedHyHw other)
        {
            ModelPartNum = other.ModelPartNum;
            HwVersion = other.HwVersion;
            FwVersion = other.FwVersion;
            Processors = other.Processors;
            Features = other.Features;
        }

        /// <summary>
        /// obj must be a non-null TestedHyHw; a TestedHw or any other type makes the cast throw
        /// InvalidCastException, even though the fields match.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            TestedHyHw other = (TestedHyHw)obj;
            return string.Compare(ModelPartNum, other.ModelPartNum);
        }
    }
}
