/*
 * Holds the full form of an algorithm-to-environment link, with its complete capability tree as
 * CavpAlgoCap nodes, as read from the list JSON. It sorts like CavpOeAlgo: by algorithm display
 * name, then by OeId.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class CavpOeAlgoFull : IComparable
    {
        [JsonPropertyName("validationOeAlgorithmId")]
        public int ValidationOeAlgorithmId { get; set; }

        [JsonPropertyName("algoDisplayName")]
        public string AlgoDisplayName { get; set; }

        [JsonPropertyName("validationId")]
        public int ValidationId { get; set; }

        [JsonPropertyName("oeId")]
        public int OeId { get; set; }

        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }

        [JsonPropertyName("capabilitiesList")]
        public List<CavpAlgoCap> CapabilitiesList { get; set; }

        /// <summary>
        /// Nothing is set here, so the strings and CapabilitiesList stay null until JSON or a
        /// caller fills them.
        /// </summary>
        public CavpOeAlgoFull()
        {

        }

        int IComparable.CompareTo(object obj)
        {
            CavpOeAlgoFull otherAlgo = (CavpOeAlgoFull)obj;
            // Sort by AlgoDisplayName else by OeId
            int compVal = string.Compare(AlgoDisplayName, otherAlgo.AlgoDisplayName);
            if (compVal != 0)
            {
                return compVal;
            }
            return OeId.CompareTo(otherAlgo.OeId);
        }
    }
}
