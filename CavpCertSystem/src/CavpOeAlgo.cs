/*
 * Links one algorithm under a certificate to an operating environment, with the selected
 * capabilities held as a tree of CavpSelectedCap. It implements both id/name interfaces so shared
 * code can read and reassign the algorithm and certificate pairs. Instances sort by algorithm
 * display name and then by OeId.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class CavpOeAlgo : IAlgoIdName, ICertIdName, IComparable
    {
        [JsonPropertyName("validationOeAlgorithmId")]
        public int ValidationOeAlgorithmId { get; set; }

        [JsonPropertyName("algoDisplayName")]
        public string AlgoDisplayName { get; set; }

        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }

        [JsonPropertyName("validationId")]
        public int ValidationId { get; set; }

        [JsonPropertyName("certName")]
        public string CertName { get; set; }

        [JsonPropertyName("oeId")]
        public int OeId { get; set; }

        [JsonPropertyName("selectedCapList")]
        public List<CavpSelectedCap> SelectedCapList { get; set; }

        public CavpOeAlgo()
        {
            ValidationOeAlgorithmId = 0;
            AlgoDisplayName = "";
            CanonicalAlgorithmId = 0;
            ValidationId = 0;
            CertName = "";
            OeId = 0;
            SelectedCapList = new List<CavpSelectedCap>();
        }

        public CavpOeAlgo(CavpOeAlgo other)
        {
            ValidationOeAlgorithmId = other.ValidationOeAlgorithmId;
            AlgoDisplayName = other.AlgoDisplayName;
            CanonicalAlgorithmId = other.CanonicalAlgorithmId;
            ValidationId = other.ValidationId;
            CertName = other.CertName;
            OeId = other.OeId;
            // ToList copies the list but not the CavpSelectedCap objects, so both instances share
            // the same capability nodes and their children.
            SelectedCapList = other.SelectedCapList.ToList();
        }

        int IComparable.CompareTo(object obj)
        {
            // Any other object type makes this cast throw InvalidCastException, so sorting a mixed
            // list fails.
            CavpOeAlgo otherAlgo = (CavpOeAlgo)obj;
            // Sort by AlgoDisplayName else by OeId
            int compVal = string.Compare(AlgoDisplayName, otherAlgo.AlgoDisplayName);
            if (compVal != 0)
            {
                return compVal;
            }
            // Ties on the name fall back to the numeric OeId. For example, two "AES" entries with
            // OeId 7 and 3 sort as 3, then 7.
            return OeId.CompareTo(otherAlgo.OeId);
        }

        public Tuple<int, string> GetAlgoIdName()
        {
            return new Tuple<int, string>(CanonicalAlgorithmId, AlgoDisplayName);
        }
        /// <summary>
        /// Sets the id and the name together so they change in step; nothing checks that the name
        /// fits the id.
        /// </summary>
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
        public Tuple<int, string> GetCertIdName()
        {
            return new Tuple<int, string>(ValidationId, CertName);
        }
        /// <summary>
        /// Replaces the certificate id and name as one pair, the same way SetAlgoIdName does for
        /// the algorithm.
        /// </summary>
        public void SetCertIdName(int newId, string newName)
        {
            ValidationId = newId;
            CertName = newName;
        }
        public int GetCertId()
        {
            return ValidationId;
        }
        public string GetCertName()
        {
            return CertName;
        }

    }
}
