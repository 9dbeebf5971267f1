/*
 * Describes one algorithm as listed for an implementation under a certificate. It holds
 * JSON-mapped ids and names, plus a property list that JSON skips and that is filled elsewhere. It
 * exposes its algorithm and certificate id/name pairs through two shared interfaces, so common
 * code can read and rename them. PropertiesListStr renders the property list as text: properties
 * are grouped by name into one line per name, and child lists follow at deeper indentation.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    public class CavpImplAlgo : IAlgoIdName, ICertIdName
    {
        [JsonPropertyName("algoDisplayName")]
        public string AlgoDisplayName { get; set; }
        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }
        [JsonPropertyName("implName")]
        public string ImplName { get; set; }
        [JsonPropertyName("validationId")]
        public int ValidationId { get; set; }
        [JsonPropertyName("certName")]
        public string CertName { get; set; }
        [JsonPropertyName("category")]
        public string Category { get; set; }

        /// <summary>
        /// Left out of JSON reading and writing; the default constructor starts it empty.
        /// </summary>
        [JsonIgnore]
        public List<CavpAlgoProp> PropertiesList { get; set; }

        [JsonIgnore]
        public string PropertiesListStr 
        { 
            get { return FormatProps(PropertiesList, ""); }
        }

        public CavpImplAlgo()
        {
            AlgoDisplayName = "";
            CanonicalAlgorithmId = 0;
            ImplName = "";
            ValidationId = 0;
            CertName = "";
            Category = "";
            PropertiesList = new List<CavpAlgoProp>();
        }

        public CavpImplAlgo(CavpImplAlgo other)
        {
            AlgoDisplayName = other.AlgoDisplayName;
            CanonicalAlgorithmId = other.CanonicalAlgorithmId;
            ImplName = other.ImplName;
            ValidationId = other.ValidationId;
            CertName = other.CertName;
            Category = other.Category;
            // ToList makes a new list, but it holds the same property objects as other, so a
            // change to a property through either object shows in both.
            PropertiesList = other.PropertiesList.ToList();
        }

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
        public Tuple<int, string> GetCertIdName()
        {
            return new Tuple<int, string>(ValidationId, CertName);
        }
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

        /// <summary>
        /// Called with an empty indent for the top level; each recursion adds two spaces.
        /// </summary>
        public string FormatProps(List<CavpAlgoProp> propList, string indent)
        {
            // A null list and an empty list both render as a single dash.
            if (propList == null) { return "-"; }
            if (propList.Count == 0) { return "-"; }

            List<string> lines = new List<string>();

            // GroupBy keeps groups in the order each name first appears, and the values inside a
            // group are sorted as strings. For example, Mode=GCM, Key=256, Mode=CBC gives "Mode -
            // CBC, GCM" and then "Key - 256".
            foreach (IGrouping<string, CavpAlgoProp> group in propList.GroupBy(x => x.Name))
            {
                string thisName = indent + group.First().Name + " - ";
                string thisOutStr = thisName + string.Join(", ", group.Select(i => i.PropertyValue).ToList().OrderBy(x => x));

                // The child lists of every member in the group follow the group's line, joined
                // with "\n" rather than Environment.NewLine.
                foreach (CavpAlgoProp toChildProp in group)
                {
                    if (toChildProp.ChildPropList.Count() > 0)
                    {
                        thisOutStr = thisOutStr + "\n" + FormatProps(toChildProp.ChildPropList, indent + "  ");
                    }
                }
                lines.Add(thisOutStr);

            }
            return string.Join(Environment.NewLine, lines);

        }
    }
}
