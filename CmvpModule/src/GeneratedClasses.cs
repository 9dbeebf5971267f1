/*
 * Defines JSON-bound records for algorithm, certificate and security-policy data. Each has a
 * default constructor that sets strings to "" and lists to new empty lists, and a copy constructor
 * that builds fresh lists from the source. Most types implement non-generic IComparable with
 * String.Compare on one string field, so sorting orders them by that field alone. CavpCertSet
 * gathers certificate, OE and algorithm lists, checks their ids, and resolves name/id pairs
 * through its lookup methods. It also fills SecurityFunctionList from CavpImplAlgoList through
 * BuildSecFuns; that list is not serialized, so the SecFun queries return false until that call
 * has run.
 */
#pragma warning restore 1591

namespace CmvpModule
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using CavpCertSystem;
    using CmvpResources.Models;
    using CmvpResources.Services;
    using System.Linq.Dynamic.Core.CustomTypeProviders;
    using System.Linq;

    /**************************************************************************/
    // ALGORITHM RELATED CLASSES
    /**************************************************************************/

    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class AlgoPropDelete : IComparable, IEquatable<AlgoPropDelete>
    {

        /// <summary>
        /// Property node that can nest further nodes in SubPropList. JsonNumberHandling lets typeId
        /// be read from a quoted JSON value such as "3" as well as from a plain number. The default
        /// constructor leaves no null string or list, and Equals and ToString rely on that when
        /// called on the new object.
        /// </summary>
        public AlgoPropDelete()
        {
            Name = "";
            Value = "";
            TypeId = 0;
            SubPropList = new List<AlgoPropDelete>();
        }

        /// <summary>
        /// Deep copy: each child is rebuilt recursively through this constructor, so editing the
        /// copy's tree leaves the source tree untouched. A null Name or Value in the source becomes
        /// "". A null source SubPropList becomes an empty list, and Equals treats empty and null as
        /// different, so such a copy does not compare Equals to its source.
        /// </summary>
        public AlgoPropDelete(AlgoPropDelete algoProp)
        {
            Name = (algoProp.Name == null) ? "" : algoProp.Name;
            Value = (algoProp.Value == null) ? "" : algoProp.Value;
            TypeId = algoProp.TypeId;
            SubPropList = new List<AlgoPropDelete>();
            if (algoProp.SubPropList != null)
            {
                foreach (AlgoPropDelete prop in algoProp.SubPropList)
                {
                    SubPropList.Add(new AlgoPropDelete(prop));
                }
            }
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }

        [JsonPropertyName("typeId")]
        public int TypeId { get; set; }

        [JsonPropertyName("subPropList")]
        public List<AlgoPropDelete> SubPropList { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            // Orders by Name, then by Value, using culture-sensitive String.Compare. TypeId and
            // SubPropList play no part, so two nodes can compare as 0 and still not be Equals. The
            // cast throws InvalidCastException if obj is another type.
            AlgoPropDelete algoProp = (AlgoPropDelete)obj;
            int result = String.Compare(this.Name, algoProp.Name);
            if (result != 0)
            {
                return result;
            }
            return String.Compare(this.Value, algoProp.Value);
        }

        public override string ToString()
        {
            // Each child's text already ends with a newline and another is appended. A node
            // "p"/"v" with one leaf child "c"/"1" therefore renders as "p: v", then "  c: 1", then
            // an empty line. Only the first line of each child's text gets the two-space indent.
            String str = this.Name + ": " + this.Value + Environment.NewLine;
            foreach (AlgoPropDelete prop in this.SubPropList)
            {
                str += "  " + prop.ToString() + Environment.NewLine;
            }
            return str;
        }

        /*
         * Compare current AlgoProp object to another
         * to determine if there are equal or if
         * there are any differences
         */
        public bool Equals(AlgoPropDelete other)
        {
            // First check Name, Value, and TypeId
            if (this.Name.Equals(other.Name) && this.Value.Equals(other.Value) && this.TypeId == other.TypeId)
            {
                // If both lists are null, they are equal
                if ((this.SubPropList == null) && (other.SubPropList == null))
                {
                    return true;
                }
                else
                {
                    // One list or the other is null, so they are not equal
                    if ((this.SubPropList == null) || (other.SubPropList == null))
                    {
                        return false;
                    }
                    else
                    {
                        // If both lists have no items in them, then they are both equal
                        if ((this.SubPropList.Count == 0) && (other.SubPropList.Count == 0))
                        {
                            return true;
                        }
                        else
                        {
                            // Check sub-lists to find any differences
                            foreach (AlgoPropDelete subAlgoProp in this.SubPropList)
                            {
                                // Check the sub-property to see if it exists in the other's list
                                if (!other.SubPropList.Contains(subAlgoProp))
                                {
                                    return false;
                                }
                           }
                            // Checking containment in both directions makes the comparison
                            // set-like: order is ignored and duplicates are not counted, so
                            // children [A, A] equal [A]. List.Contains uses this Equals through
                            // IEquatable, so the comparison recurses through the whole tree.
                            foreach (AlgoPropDelete subAlgoProp in other.SubPropList)
                            {
                                // Check the other's sub-property to see if it exists in the current object's list
                                if (!this.SubPropList.Contains(subAlgoProp))
                                {
                                    return false;
                                }
                            }
                            // Everything checks out
                            return true;
                        }
                    }
                }
            }
            // Reached when Name, Value or TypeId differ. string.Equals here is ordinal and
            // case-sensitive, so "aes" and "AES" count as different.
            return false;
        }
    }

    /// <summary>
    /// Flat name/value property with a numeric id, readable from a quoted number. Unlike
    /// AlgoPropDelete, its copy constructor copies null strings as they are instead of replacing
    /// them with "".
    /// </summary>
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class AlgoPropSimple
    {

        public AlgoPropSimple()
        {
            this.Name = "";
            this.Value = "";
            this.PropertyId = 0;
        }

        public AlgoPropSimple(AlgoPropSimple other)
        {
            this.Name = other.Name;
            this.Value = other.Value;
            this.PropertyId = other.PropertyId;
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }

        [JsonPropertyName("propertyId")]
        public int PropertyId { get; set; }
    }

    /// <summary>
    /// Algorithm implementation entry exposing two id/name pairs. The algo pair maps to
    /// CanonicalAlgorithmId and AlgoDisplayName, and the cert pair maps to ValidationId and
    /// CertName. Sorting and ToString both use AlgoDisplayName alone.
    /// </summary>
    public class AlgorithmImpl : IComparable, IAlgoIdName, ICertIdName
    {
        public AlgorithmImpl()
        {
            AlgoDisplayName = "";
            CanonicalAlgorithmId = 0;
            ImplName = "";
            CertName = "";
            ValidationId = 0;
            AlgoPropList = new List<AlgoPropSimple>();
        }

        public AlgorithmImpl(AlgorithmImpl other)
        {
            AlgoDisplayName = other.AlgoDisplayName;
            CanonicalAlgorithmId = other.CanonicalAlgorithmId;
            ImplName = other.ImplName; 
            CertName = other.CertName;
            ValidationId = other.ValidationId;
            // Each property is rebuilt through AlgoPropSimple's copy constructor, so the copy owns
            // separate property objects. A null AlgoPropList on the source throws here.
            AlgoPropList = other.AlgoPropList.ConvertAll(x => new AlgoPropSimple(x));
        }

        [JsonPropertyName("algoDisplayName")]
        public string AlgoDisplayName { get; set; }

        [JsonPropertyName("canonicalAlgorithmId")]
        public int CanonicalAlgorithmId { get; set; }

        [JsonPropertyName("implName")]
        public string ImplName { get; set; }

        [JsonPropertyName("certName")]
        public string CertName { get; set; }

        [JsonPropertyName("validationId")]
        public int ValidationId { get; set; }

        [JsonPropertyName("algoPropList")]
        public List<AlgoPropSimple> AlgoPropList { get; set; }

        public Tuple<int, string> GetAlgoIdName() 
        {
            return Tuple.Create( this.CanonicalAlgorithmId, this.AlgoDisplayName );
        }

        /// <summary>
        /// Sets id and display name in one call, so the two halves of the algo pair are always
        /// changed together.
        /// </summary>
        public void SetAlgoIdName(int newId, string newName)
        {
            this.CanonicalAlgorithmId = newId;
            this.AlgoDisplayName = newName;
        }

        public int GetAlgoId()
        {
            return this.CanonicalAlgorithmId;
        }

        public string GetAlgoName()
        {
            return this.AlgoDisplayName;
        }
 
        /// <summary>
        /// Same pattern as the algo pair, but over ValidationId and CertName.
        /// </summary>
        public Tuple<int, string> GetCertIdName() 
        {
            return Tuple.Create(this.ValidationId, this.CertName);
        }

        public void SetCertIdName(int newId, string newName)
        {
            this.ValidationId = newId;
            this.CertName = newName;
        }

        public int GetCertId()
        {
            return this.ValidationId;
        }

        public string GetCertName()
        {
            return this.CertName;
        }

        public override string ToString()
        {
            return this.AlgoDisplayName;
        }

        // Returns a string that includes the Algorithm name and properties (if available)
        public string AlgoNameAndProps()
        {
            // Example: "AES-CBC" with one property Mode/Encrypt yields "AES-CBC", a newline, then
            // "   Mode: Encrypt". Properties are joined with no trailing newline. With no
            // properties only the display name is returned.
            if (this.AlgoPropList.Count > 0)
            {
                List<string> propValues = new List<string>();
                foreach (AlgoPropSimple prop in AlgoPropList)
                {
                    propValues.Add("   " + prop.Name + ": " + prop.Value);
                }
                return (this.AlgoDisplayName + Environment.NewLine + string.Join(Environment.NewLine, propValues));
            }
            else
            {
                return this.AlgoDisplayName;
            }
        }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            AlgorithmImpl algoMode = (AlgorithmImpl)obj;
            // Orders by AlgoDisplayName only, so entries that differ only in certificate or
            // properties sort as equal.
            return String.Compare(this.AlgoDisplayName, algoMode.AlgoDisplayName);
        }
    }

    /// <summary>
    /// Service record that holds security-function names in SecFunImplList and RoleSspAccess
    /// entries. Sorting uses Name only.
    /// </summary>
    public class ApprovedService : IComparable
    {
        public ApprovedService()
        {
            Name = "";
            Description = "";
            Indicator = "";
            Inputs = "";
            Outputs = "";
            SecFunImplList = new List<string>();
            RoleSspAccessList = new List<RoleSspAccess>();
        }

        public ApprovedService(ApprovedService other)
        {
            Name = other.Name;
            Description = other.Description;
            Indicator = other.Indicator;
            Inputs = other.Inputs;
            Outputs = other.Outputs;
            // ConvertAll(x => x) gives a new list holding the same strings. Because strings are
            // immutable, this keeps the two lists independent. RoleSspAccess entries are rebuilt
            // through that type's copy constructor.
            SecFunImplList = other.SecFunImplList.ConvertAll(x => x);
            RoleSspAccessList = other.RoleSspAccessList.ConvertAll(x => new RoleSspAccess(x));
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("indicator")]
        public string Indicator { get; set; }

        [JsonPropertyName("inputs")]
        public string Inputs { get; set; }

        [JsonPropertyName("outputs")]
        public string Outputs { get; set; }

        [JsonPropertyName("secFunImplList")]
        public List<string> SecFunImplList { get; set; }

        [JsonPropertyName("roleSspAccessList")]
        public List<RoleSspAccess> RoleSspAccessList { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            ApprovedService serviceInput = (ApprovedService)obj;
            return String.Compare(this.Name, serviceInput.Name);
        }
    }

    /// <summary>
    /// Authentication method record. Both strength values are stored as free text rather than
    /// numbers, and sorting uses Name only.
    /// </summary>
    public class AuthMethod : IComparable
    {
        public AuthMethod()
        {
            Name = "";
            Description = "";
            Mechanism = "";
            StrengthEachAttempt = "";
            StrengthPerMin = "";
        }

        public AuthMethod(AuthMethod other)
        {
            Name = other.Name;
            Description = other.Description;
            Mechanism = other.Mechanism;
            StrengthEachAttempt = other.StrengthEachAttempt;
            StrengthPerMin = other.StrengthPerMin;
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("mechanism")]
        public string Mechanism { get; set; }

        [JsonPropertyName("strengthEachAttempt")]
        public string StrengthEachAttempt { get; set; }

        [JsonPropertyName("strengthPerMin")]
        public string StrengthPerMin { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            AuthMethod authMethod = (AuthMethod)obj;
            return String.Compare(this.Name, authMethod.Name);
        }
    }

    /// <summary>
    /// DynamicLinqType registers this class with System.Linq.Dynamic.Core, so its public methods,
    /// such as AlgoExists or SecFunContains, can be called from dynamic query strings.
    /// </summary>
    [DynamicLinqType]
    public class CavpCertSet
    {
        public CavpCertSet()
        {
            CavpCertList = new List<CavpCert>();
            CavpOeList = new List<CavpOe>();
            CavpOeAlgoList = new List<CavpOeAlgo>();
            CavpImplAlgoList = new List<CavpImplAlgo>();
            CavpItarAlgoList = new List<CavpItarAlgo>();
            SecurityFunctionList = new List<SecurityFunctionPair>();
        }

        public CavpCertSet(CavpCertSet other)
        {
            // Each list is rebuilt element by element through its element type's copy constructor.
            // This includes SecurityFunctionList, which JSON never fills but a copy still carries
            // over.
            CavpCertList = other.CavpCertList.ConvertAll(x => new CavpCert(x));
            CavpOeList = other.CavpOeList.ConvertAll(x => new CavpOe(x));
            CavpOeAlgoList = other.CavpOeAlgoList.ConvertAll(x => new CavpOeAlgo(x));
            CavpImplAlgoList = other.CavpImplAlgoList.ConvertAll(x => new CavpImplAlgo(x));
            CavpItarAlgoList = other.CavpItarAlgoList.ConvertAll(x => new CavpItarAlgo(x));
            SecurityFunctionList = other.SecurityFunctionList.ConvertAll(x => new SecurityFunctionPair(x));
        }

        [JsonPropertyName("cavpCertList")]
        public List<CavpCert> CavpCertList { get; set; }

        [JsonPropertyName("cavpOeList")]
        public List<CavpOe> CavpOeList { get; set; }

        [JsonPropertyName("cavpOeAlgoList")]
        public List<CavpOeAlgo> CavpOeAlgoList { get; set; }

        [JsonPropertyName("cavpImplAlgoList")]
        public List<CavpImplAlgo> CavpImplAlgoList { get; set; }

        [JsonPropertyName("cavpItarAlgoList")]
        public List<CavpItarAlgo> CavpItarAlgoList { get; set; }

        /// <summary>
        /// With JsonIgnore present, this property is neither written nor read. After
        /// deserialization it therefore holds the empty list from the default constructor.
        /// </summary>
        [JsonPropertyName("securityFunctionList"), JsonIgnore]
        public List<SecurityFunctionPair> SecurityFunctionList { get; set; }

        public void AddCavpCert(CavpCert cavpCert)
        {
            // Stores an instance built by CavpCert's copy constructor, not the caller's object
            // itself.
            CavpCertList.Add(new CavpCert(cavpCert));
        }

        public void AddCavpOe(CavpOe cavpOe)
        {
            CavpOeList.Add(new CavpOe(cavpOe));
        }

        public List<string> CavpCertValIdCheck()
        {
            // Each check returns one message per offending entry, and an empty list means the
            // check passed. A ValidationId of 0 counts as missing, which is the same 0 that
            // GetCertIdFromName returns when nothing is found.
            List<string> validationErrors = new List<string>();

            foreach (CavpCert cavpCert in this.CavpCertList)
            {
                if (cavpCert.ValidationId == 0)
                {
                    validationErrors.Add("CavpCertSet->CavpCertList: " + cavpCert.CertName + " - Missing ValidationId");
                }
            }

            return validationErrors;
        }

        public List<string> CavpOeListOeIdCheck()
        {
            List<string> validationErrors = new List<string>();

            foreach (CavpOe cavpOe in this.CavpOeList)
            {
                if (cavpOe.OeId == 0)
                {
                    validationErrors.Add("CavpCertSet->CavpOeList: " + cavpOe.Name + " - Missing OeId");
                }
            }

            return validationErrors;
        }

        public List<string> CavpOeAlgoListOeIdCheck()
        {
            List<string> validationErrors = new List<string>();

            foreach (CavpOeAlgo cavpOeAlgo in this.CavpOeAlgoList)
            {
                if (cavpOeAlgo.OeId == 0)
                {
                    validationErrors.Add("CavpCertSet->CavpOeAlgoList: " + cavpOeAlgo.AlgoDisplayName + " - Missing OeId");
                }

                // This lookup runs even when OeId is 0, so an entry with OeId 0 normally gets both
                // messages. It gets only the first if CavpOeList itself holds an OE with OeId 0. A
                // nonzero OeId with no matching OE, say 7 when the list holds only 3 and 5, gets
                // only the second.
                if (GetOeNameFromId(cavpOeAlgo.OeId).Equals(""))
                {
                    validationErrors.Add("CavpCertSet->CavpOeAlgoList: " + cavpOeAlgo.AlgoDisplayName + " - OeId Not Valid");
                }
            }

            return validationErrors;
        }

        public (int id, string name, bool matched, bool updated, string msg) NameIdMatch(int id, string name, string matchType)
        {
            bool idBlank = false;
            bool nameBlank = false;
            bool match = false;
            bool updated = false;
            string msg = "";
            Func<string, int> getIdFromName;
            Func<int, string> getNameFromId;
            // matchType is compared ordinally and case-sensitively. Anything other than "CERT" or
            // "OE" returns the zero/empty tuple with its message before any lookup runs. Both
            // modes treat 0 and "" as blank, and these are the same values the lookups return on a
            // miss.
            if (matchType.Equals("CERT"))
            {
                getIdFromName = GetCertIdFromName;
                getNameFromId = GetCertNameFromId;
            }
            else if (matchType.Equals("OE"))
            {
                getIdFromName = GetOeIdFromName;
                getNameFromId = GetOeNameFromId;
            }
            else
            {
                return (0, "", false, false, "Invalid Match Type");
            }

            // Check if id or name is blank
            if (id == 0) { idBlank = true; }
            if (name.Equals("")) { nameBlank = true; }

            // If the id is blank, then the name shouldn't be blank (and vice versa)
            // If one is blank, the other isn't
            if (idBlank && !nameBlank)
            {
                id = getIdFromName(name);
                if (id != 0)
                {
                    match = true;
                    updated = true;
                    msg = "ID blank for Name: " + name;
                }
                else
                {
                    msg = "No matching ID for Name: " + name;
                }
            }
            else if (nameBlank && !idBlank)
            {
                // On a miss the name becomes "" again, so the returned pair stays (id, "") with
                // matched false.
                name = getNameFromId(id);
                if (!name.Equals(""))
                {
                    match = true;
                    updated = true;
                    msg = "Name blank for ID: " + id.ToString();
                }
                else
                {
                    msg = "No matching Name for ID: " + id.ToString();
                }
            }
            else if (!idBlank && !nameBlank)
            {
                // If both aren't blank, they should match, otherwise throw an error
                if (name.Equals(getNameFromId(id)))
                {
                    match = true;
                }
                else
                {
                    msg = "Name and ID mismatch: " + name + ":" + id.ToString();
                }
            } 
            else 
            {
                // Name/Id Empty
                msg = "Both values are empty";
            }

            return (id, name, match, updated, msg);
        }

        /// <summary>
        /// Renames each entry named exactly "Capabilities" to a numbered group within its own list,
        /// so [Capabilities, X, Capabilities] becomes Capabilities Group 1, X, Capabilities Group
        /// 2. The counter is local to each call, so every child list starts again at 1. Renamed
        /// entries no longer match, so a second pass leaves them alone.
        /// </summary>
        void FixCapabilities(List<CavpAlgoProp> algoProps)
        {
            int capCount = 1;
            foreach (CavpAlgoProp algoProp in algoProps)
            {
                if (algoProp.Name.Equals("Capabilities"))
                {
                    algoProp.Name = "Capabilities Group " + capCount.ToString();
                    capCount += 1;
                }

                // Keep recursing to the bottom of the child heirarchy
                if (algoProp.ChildPropList == null)
                {
                    // A null child list skips only this entry; later siblings are still renamed.
                    continue;
                }
                if (algoProp.ChildPropList.Count > 0)
                {
                    FixCapabilities(algoProp.ChildPropList);
                }
            }
        }

        /// <summary>
        /// Rebuilds SecurityFunctionList from scratch. Each CavpImplAlgo's display name is looked
        /// up in the service, null results are skipped, and each SfId is kept once in first-seen
        /// order. Example: algorithms mapping to SfIds 4, 2, 4 produce pairs for 4 then 2. The
        /// property is assigned only after the loop, so an exception from the service leaves the
        /// previous list in place.
        /// </summary>
        public void BuildSecFuns(AlgorithmsService algoInfoService)
        {
            List<SecurityFunctionPair> secFunList = new List<SecurityFunctionPair>();
            foreach (CavpImplAlgo cavpImplAlgo in this.CavpImplAlgoList)
            {
                SecurityFunctionsInternal? secFunInfo = algoInfoService.GetSF(cavpImplAlgo.AlgoDisplayName);

                if (secFunInfo != null)
                {
                    // Only add unique SF Ids, if is doesn't already exist in our list
                    if (secFunList.Find(x => x.SfId.Equals(secFunInfo.SfId)) == null)
                    {
                        secFunList.Add(new SecurityFunctionPair(secFunInfo.SfId, secFunInfo.SfAbbrev));
                    }
                }
            }
            SecurityFunctionList = secFunList;
        }

        public string GetCertNameFromId(int validationId)
        {
            // Find returns the first match, so with duplicate ValidationIds the earliest
            // certificate wins. A miss yields "", which NameIdMatch treats as blank.
            CavpCert? cavpCert = this.CavpCertList.Find(x => x.ValidationId == validationId);
            if (cavpCert == null)
            {
                return "";
            }
            else
            {
                return cavpCert.CertName;
            }
        }

        public int GetCertIdFromName(string certName)
        {
            // Name matching is ordinal and case-sensitive, and with duplicate names the first
            // certificate wins. A return of 0 means not found.
            CavpCert? cavpCert = this.CavpCertList.Find(x => x.CertName.Equals(certName));
            if (cavpCert == null)
            {
                return 0;
            }
            else
            {
                return cavpCert.ValidationId;
            }
        }

        public string GetOeNameFromId(int oeId)
        {
            // As with certificates, the first OE with the id wins, and "" means not found.
            // CavpOeAlgoListOeIdCheck relies on that "" to flag unknown OeIds.
            CavpOe? cavpOe = this.CavpOeList.Find(x => x.OeId == oeId);
            if (cavpOe == null)
            {
                return "";
            }
            else
            {
                return cavpOe.Name;
            }
        }

        public int GetOeIdFromName(string oeName)
        {
            // Ordinal, case-sensitive name match. A return of 0 means not found, the same value
            // NameIdMatch reads as a blank id.
            CavpOe? cavpOe = this.CavpOeList.Find(x => x.Name.Equals(oeName));
            if (cavpOe == null)
            {
                return 0;
            }
            else
            {
                return cavpOe.OeId;
            }
        }

        public bool AlgoExists(string algoModeName)
        {
            // Exact, case-sensitive match on AlgoDisplayName. The prefix variant below uses the
            // culture-sensitive string.StartsWith(string) overload, while the substring variant is
            // ordinal. An empty argument makes both the prefix and substring checks true whenever
            // the list has any entry.
            return this.CavpOeAlgoList.Exists(x => x.AlgoDisplayName.Equals(algoModeName));
        }

        public bool AlgoStartsWith(string selAlgo)
        {
            return this.CavpOeAlgoList.Any(x => x.AlgoDisplayName.StartsWith(selAlgo));
        }

        public bool AlgoContains(string selAlgoPart)
        {
            return this.CavpOeAlgoList.Any(x => x.AlgoDisplayName.Contains(selAlgoPart));
        }

        public bool SecFunExists(string secFunName)
        {
            // All three SecFun queries read SecurityFunctionList, which holds no entries after
            // deserialization or default construction until BuildSecFuns fills it. Until then,
            // Exists and Any both return false here.
            return this.SecurityFunctionList.Exists(x => x.SfAbbrev.Equals(secFunName));
        }

        public bool SecFunStartsWith(string secFunName)
        {
            return this.SecurityFunctionList.Any(x => x.SfAbbrev.StartsWith(secFunName));
        }

        public bool SecFunContains(string secFunNamePart)
        {
            return this.SecurityFunctionList.Any(x => x.SfAbbrev.Contains(secFunNamePart));
        }

    }

    /**************************************************************************/
    // SECURITY POLICY RELATED CLASSES
    /**************************************************************************/

    public class CondSelfTest : IComparable
    {
        /// <summary>
        /// Self-test record whose Coverage holds AlgorithmImpl entries. Sorting uses
        /// AlgorithmOrTest only.
        /// </summary>
        public CondSelfTest()
        {
            AlgorithmOrTest = "";
            TestProps = "";
            TestMethod = "";
            Type = "";
            Indicator = "";
            Details = "";
            Conditions = "";
            Coverage = new List<AlgorithmImpl>();
            CoverageNotes = "";
            Period = "";
            PeriodicMethod = "";
        }

        public CondSelfTest(CondSelfTest other)
        {
            AlgorithmOrTest = other.AlgorithmOrTest;
            TestProps = other.TestProps;
            TestMethod = other.TestMethod;
            Type = other.Type;
            Indicator = other.Indicator;
            Details = other.Details;
            Conditions = other.Conditions;
            // Coverage entries are rebuilt through AlgorithmImpl's copy constructor, which in turn
            // rebuilds each entry's property list.
            Coverage = other.Coverage.ConvertAll(x => new AlgorithmImpl(x));
            CoverageNotes = other.CoverageNotes;
            Period = other.Period;
            PeriodicMethod = other.PeriodicMethod;
        }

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

        [JsonPropertyName("conditions")]
        public string Conditions { get; set; }

        [JsonPropertyName("coverage")]
        public List<AlgorithmImpl> Coverage { get; set; }

        [JsonPropertyName("coverageNotes")]
        public string CoverageNotes { get; set; }

        [JsonPropertyName("period")]
        public string Period { get; set; }

        [JsonPropertyName("periodicMethod")]
        public string PeriodicMethod { get; set; }
        
        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            CondSelfTest cond = (CondSelfTest)obj;
            return String.Compare(this.AlgorithmOrTest, cond.AlgorithmOrTest);
        }
    }

    /// <summary>
    /// Record sorted by TempVoltType only. The four-argument constructor sets all fields in one
    /// call, taking them in the same order as the properties.
    /// </summary>
    public class EfpEftInfo : IComparable
    {
        public EfpEftInfo()
        {
            TempVoltType = "";
            TempVolt = "";
            EfpOrEft = "";
            Result = "";
        }

        public EfpEftInfo(EfpEftInfo other)
        {
            TempVoltType = other.TempVoltType;
            TempVolt = other.TempVolt;
            EfpOrEft = other.EfpOrEft;
            Result = other.Result;
        }

        public EfpEftInfo(string tempVoltType, string tempVolt, string efpOrEft, string result)
        {
            TempVoltType = tempVoltType;
            TempVolt = tempVolt;
            EfpOrEft = efpOrEft;
            Result = result;
        }

        [JsonPropertyName("tempVoltType")]
        public string TempVoltType { get; set; }

        [JsonPropertyName("tempVolt")]
        public string TempVolt { get; set; }

        [JsonPropertyName("efpOrEft")]
        public string EfpOrEft { get; set; }

        [JsonPropertyName("result")]
        public string Result { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            EfpEftInfo efpEftInfo = (EfpEftInfo)obj;
            return String.Compare(this.TempVoltType, efpEftInfo.TempVoltType);
        }
    }

    /// <summary>
    /// Entropy source record with every measure stored as a string. Sorting uses Name only.
    /// </summary>
    public class EntropySource : IComparable
    {
        public EntropySource()
        {
            Name = "";
            Type = "";
            OpEnv = "";
            SampleSize = "";
            EntropyPerSample = "";
            ConditioningComp = "";
        }

        public EntropySource(EntropySource other)
        {
            Name = other.Name;
            Type = other.Type;
            OpEnv = other.OpEnv;
            SampleSize = other.SampleSize;
            EntropyPerSample = other.EntropyPerSample;
            ConditioningComp = other.ConditioningComp;
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("opEnv")]
        public string OpEnv { get; set; }

        [JsonPropertyName("sampleSize")]
        public string SampleSize { get; set; }

        [JsonPropertyName("entropyPerSample")]
        public string EntropyPerSample { get; set; }

        [JsonPropertyName("conditioningComp")]
        public string ConditioningComp { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            EntropySource entropySource = (EntropySource)obj;
            return String.Compare(this.Name, entropySource.Name);
        }
    }

    /// <summary>
    /// Error state record with a list of condition strings. Sorting uses Name only.
    /// </summary>
    public class ErrorState : IComparable
    {
        public ErrorState()
        {
            Name = "";
            Description = "";
            Conditions = new List<string>();
            RecoveryMethod = "";
            Indicator = "";
        }

        public ErrorState(ErrorState other)
        {
            Name = other.Name;
            Description = other.Description;
            Conditions = other.Conditions.ConvertAll(x => x);
            RecoveryMethod = other.RecoveryMethod;
            Indicator = other.Indicator;
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("conditions")]
        public List<string> Conditions { get; set; }

        [JsonPropertyName("recoveryMethod")]
        public string RecoveryMethod { get; set; }

        [JsonPropertyName("indicator")]
        public string Indicator { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            ErrorState errorState = (ErrorState)obj;
            return String.Compare(this.Name, errorState.Name);
        }

        [JsonIgnore]
        public string ConditionsStr
        {
            get
            {
                // Joins the conditions one per line with no trailing newline, so an empty list
                // gives "". JsonIgnore keeps this derived text out of the JSON output, and it is
                // never read back.
                return string.Join(Environment.NewLine, this.Conditions);
            }
        }
    }

    /// <summary>
    /// Certificate reference pairing a numeric CertId with a name and a vendor. Unlike most types
    /// here, it has no IComparable implementation.
    /// </summary>
    public class EsvCert
    {
        public EsvCert()
        {
            EsvCertName = "";
            CertId = 0;
            VendorName = "";
        }

        public EsvCert(EsvCert other)
        {
            EsvCertName = other.EsvCertName;
            CertId = other.CertId;
            VendorName = other.VendorName;
        }

        [JsonPropertyName("esvCertName")]
        public string EsvCertName { get; set; }

        [JsonPropertyName("certId")]
        public int CertId { get; set; }

        [JsonPropertyName("vendorName")]
        public string VendorName { get; set; }
    }

    /// <summary>
    /// Temperature entry sorted by TempType only, so two entries with the same type but different
    /// Temp compare as equal.
    /// </summary>
    public class HardnessTestTemp : IComparable
    {
        public HardnessTestTemp()
        {
            TempType = "";
            Temp = "";
        }

        public HardnessTestTemp(HardnessTestTemp other)
        {
            TempType = other.TempType;
            Temp = other.Temp;
        }

        public HardnessTestTemp(string tempType, string temp)
        {
            TempType = tempType;
            Temp = temp;
        }

        [JsonPropertyName("tempType")]
        public string TempType { get; set; }

        [JsonPropertyName("temp")]
        public string Temp { get; set; }

        // Implementation of IComparable.CompareTo
        int IComparable.CompareTo(object obj)
        {
            HardnessTestTemp hardnessTestTemp = (HardnessTestTemp)obj;
            return String.Compare(this.TempType, hardnessTestTemp.TempType);
        }
    }

}
