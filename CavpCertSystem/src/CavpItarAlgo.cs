/*
 * Records one algorithm entry read from JSON, with its certificate name, its category and its
 * capabilities held as a single string. Its algorithm id and display name can be read and replaced
 * through the shared algorithm id/name interface. The copy constructor copies every field
 * directly.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    public class CavpItarAlgo : IAlgoIdName
    {
        [JsonPropertyName("certName")]
        public string CertName { get; set; }
        [JsonPropertyName("algoDisplayName")]
        public string AlgoDisplayName { get; set; }
        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }
        [JsonPropertyName("capabilities")]
        public string Capabilities { get; set; }
        [JsonPropertyName("category")]
        public string Category { get; set; }

        public CavpItarAlgo()
        {
            CertName = "";
            AlgoDisplayName = "";
            CanonicalAlgorithmId = 0;
            Capabilities = "";
            Category = "";
        }

        public CavpItarAlgo(CavpItarAlgo other)
        {
            CertName = other.CertName;
            AlgoDisplayName = other.AlgoDisplayName;
            CanonicalAlgorithmId = other.CanonicalAlgorithmId;
            Capabilities = other.Capabilities;
            Category = other.Category;
        }

        /// <summary>
        /// Returns the id and the name together as one value; SetAlgoIdName replaces both in one
        /// call.
        /// </summary>
        public Tuple<int, string> GetAlgoIdName()
        {
            return new Tuple<int, string>(CanonicalAlgorithmId, AlgoDisplayName);
        }
        public void SetAlgoIdName(int newId, string newName)
        {
            CanonicalAlgorithmId = newId;
            AlgoDisplayName = newName;
        }
        public int GetAlgoId()
        {
            return CanonicalAlgorithmId;
        }
        public string GetAlgoName()
        {
            return AlgoDisplayName;
        }
    }
}
