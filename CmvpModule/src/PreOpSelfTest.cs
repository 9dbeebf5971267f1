/*
 * Records one self-test entry as eight JSON-bound strings: the algorithm or test, its properties,
 * method, type, indicator, details, period and periodic method. A fresh instance has every field
 * empty, and the copy constructor copies all eight. Because of the explicit IComparable, a
 * List.Sort over these entries orders them by AlgorithmOrTest.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class PreOpSelfTest : IComparable
    {
        [JsonPropertyName("algorithmOrTest")]
        public string AlgorithmOrTest { get; set; }

        [JsonPropertyName("testProps")]
        public string TestProps { get; set; }

        [JsonPropertyName("testMethod")]
        public string TestMethod { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("indicator")]
        public string Indicator { get; set; }

        [JsonPropertyName("details")]
        public string Details { get; set; }

        [JsonPropertyName("period")]
        public string Period { get; set; }

        [JsonPropertyName("periodicMethod")]
        public string PeriodicMethod { get; set; }

        public PreOpSelfTest()
        {
            AlgorithmOrTest = "";
            TestProps = "";
            TestMethod = "";
            Type = "";
            Indicator = "";
            Details = "";
            Period = "";
            PeriodicMethod = "";
        }

        public PreOpSelfTest(PreOpSelfTest other)
        {
            AlgorithmOrTest = other.AlgorithmOrTest;
            TestProps = other.TestProps;
            TestMethod = other.TestMethod;
            Type = other.Type;
            Indicator = other.Indicator;
            Details = other.Details;
            Period = other.Period;
            PeriodicMethod = other.PeriodicMethod;
        }

        /// <summary>
        /// Only AlgorithmOrTest is compared, so entries that share it have no defined order among
        /// themselves under an unstable sort such as List.Sort.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            PreOpSelfTest other = (PreOpSelfTest)obj;
            return string.Compare(AlgorithmOrTest, other.AlgorithmOrTest);
        }
    }
}
