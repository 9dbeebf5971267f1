/*
 * Lists one tested hardware unit by model/part number, hardware and firmware versions, processors
 * and features, all as JSON-bound strings. Fresh instances hold empty strings, the copy
 * constructor copies all five fields, and units sort by ModelPartNum.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class TestedHw : IComparable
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

        public TestedHw()
        {
            ModelPartNum = "";
            HwVersion = "";
            FwVersion = "";
            Processors = "";
            Features = "";
        }

        public TestedHw(TestedHw other)
        {
            ModelPartNum = other.ModelPartNum;
            HwVersion = other.HwVersion;
            FwVersion = other.FwVersion;
            Processors = other.Processors;
            Features = other.Features;
        }

        /// <summary>
        /// Culture-sensitive string.Compare on ModelPartNum, so "A-100" sorts before "B-20". Two
        /// units with the same part number but different versions compare as 0.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            TestedHw other = (TestedHw)obj;
            return string.Compare(ModelPartNum, other.ModelPartNum);
        }
    }
}
