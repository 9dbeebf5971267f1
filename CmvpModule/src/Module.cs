/*
 * Defines the JSON data model for one module record at schema version 2.8.4, together with a
 * conversion path from the older Module_2_8_3 shape. The root Module class gathers lab, vendor,
 * module and security-level objects plus many lists of entries. Each class shown here has a
 * parameterless constructor that fills strings with "" and lists with new empty lists, and a copy
 * constructor. Module's second constructor uses those copy constructors to rebuild an old record
 * part by part. Helper methods on Module answer questions about its lists by exact, case-sensitive
 * name match.
 */
using CavpCertSystem;
using CmvpModule;
using CmvpModule.DTOs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.CustomTypeProviders;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    /// <summary>
    /// Lab identity, three title/signature pairs, and name/Cvp pairs for two testers and two
    /// reviewers; each property's JSON name comes from its attribute rather than the C# name.
    /// </summary>
    public class LabInfo
    {
        [JsonPropertyName("labName")]
        public string LabName { get; set; }
        [JsonPropertyName("labCode")]
        public string LabCode { get; set; }
        [JsonPropertyName("labInternalId")]
        public string LabInternalId { get; set; }
        [JsonPropertyName("title1")]
        public string Title1 { get; set; }
        [JsonPropertyName("signature1")]
        public string Signature1 { get; set; }
        [JsonPropertyName("title2")]
        public string Title2 { get; set; }
        [JsonPropertyName("signature2")]
        public string Signature2 { get; set; }
        [JsonPropertyName("title3")]
        public string Title3 { get; set; }
        [JsonPropertyName("signature3")]
        public string Signature3 { get; set; }
        [JsonPropertyName("tester1Name")]
        public string Tester1Name { get; set; }
        [JsonPropertyName("tester1Cvp")]
        public string Tester1Cvp { get; set; }
        [JsonPropertyName("tester2Name")]
        public string Tester2Name { get; set; }
        [JsonPropertyName("tester2Cvp")]
        public string Tester2Cvp { get; set; }
        [JsonPropertyName("reviewer1Name")]
        public string Reviewer1Name { get; set; }
        [JsonPropertyName("reviewer1Cvp")]
        public string Reviewer1Cvp { get; set; }
        [JsonPropertyName("reviewer2Name")]
        public string Reviewer2Name { get; set; }
        [JsonPropertyName("reviewer2Cvp")]
        public string Reviewer2Cvp { get; set; }

        /// <summary>
        /// Starts every string as "" rather than null, so a new LabInfo is written out with empty
        /// strings and callers can use string methods without null checks.
        /// </summary>
        public LabInfo()
        {
            LabName = "";
            LabCode = "";
            LabInternalId = "";
            Title1 = "";
            Signature1 = "";
            Title2 = "";
            Signature2 = "";
            Title3 = "";
            Signature3 = "";
            Tester1Name = "";
            Tester1Cvp = "";
            Tester2Name = "";
            Tester2Cvp = "";
            Reviewer1Name = "";
            Reviewer1Cvp = "";
            Reviewer2Name = "";
            Reviewer2Cvp = "";
        }
        /// <summary>
        /// Copies each property one by one; strings are immutable, so later edits to either object
        /// do not affect the other. A null other throws NullReferenceException on the first read.
        /// </summary>
        public LabInfo(LabInfo other)
        {
            LabName = other.LabName;
            LabCode = other.LabCode;
            LabInternalId = other.LabInternalId;
            Title1 = other.Title1;
            Signature1 = other.Signature1;
            Title2 = other.Title2;
            Signature2 = other.Signature2;
            Title3 = other.Title3;
            Signature3 = other.Signature3;
            Tester1Name = other.Tester1Name;
            Tester1Cvp = other.Tester1Cvp;
            Tester2Name = other.Tester2Name;
            Tester2Cvp = other.Tester2Cvp;
            Reviewer1Name = other.Reviewer1Name;
            Reviewer1Cvp = other.Reviewer1Cvp;
            Reviewer2Name = other.Reviewer2Name;
            Reviewer2Cvp = other.Reviewer2Cvp;
        }
    }

    /// <summary>
    /// One named operating mode; sorting a List&lt;ModeOfOp&gt; with the default comparer uses the
    /// CompareTo below and orders entries by Name.
    /// </summary>
    public class ModeOfOp : IComparable
    {

        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("description")]
        public string Description { get; set; }
        [JsonPropertyName("type")]
        public string Type { get; set; }
        [JsonPropertyName("statusIndicator")]
        public string StatusIndicator { get; set; }

        public ModeOfOp()
        {
            Name = "";
            Description = "";
            Type = "";
            StatusIndicator = "";
        }
        public ModeOfOp( ModeOfOp other)
        {
            Name = other.Name;
            Description = other.Description;
            Type = other.Type;
            StatusIndicator = other.StatusIndicator;
        }
        /// <summary>
        /// Only reachable through the IComparable interface, for example from List.Sort() or
        /// Array.Sort(). A non-ModeOfOp argument throws InvalidCastException, and a null argument
        /// throws NullReferenceException when other.Name is read. string.Compare uses the current
        /// culture and places a null Name before any non-null one; for example, "CBC" sorts before
        /// "ECB".
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            ModeOfOp other = (ModeOfOp)obj;
            return string.Compare(this.Name, other.Name);
        }
    }

    /// <summary>
    /// The DynamicLinqType attribute registers Module with System.Linq.Dynamic.Core's custom type
    /// provider, so dynamic expression strings may name this type and call its public methods.
    /// </summary>
    [DynamicLinqType]
    public class Module
    {

        /// <summary>
        /// Stamps the current schema version and allocates every nested object and list, so code
        /// that adds entries right after construction never meets a null member.
        /// </summary>
        public Module()
        {
            SchemaVersion = ClassSchemaVersion;
            LabInfo = new LabInfo();
            VendorInfo = new VendorInfo();
            ModuleInfo = new ModuleInfo();
            SecurityLevelInfo = new SecurityLevelInfo();
            SupplementalSettingList = new List<SupplementalSetting>();
            CavpCertSet = new CavpCertSet();
            EsvCertList = new List<EsvCert>();
            EsvItarCertList = new List<string>();
            TestedHwList = new List<TestedHw>();
            TestedSwFwHyList = new List<TestedSwFwHy>();
            TestedHyHwList = new List<TestedHyHw>();
            OpEnvSwFwHyTestedList = new List<OpEnvSwFwHyTested>();
            OpEnvSwFwHyVAList = new List<OpEnvSwFwHyVA>();
            ModeOfOpList = new List<ModeOfOp>();
            VendorAffirmedAlgoList = new List<VendorAffirmedAlgo>();
            NonApprovedAllowedAlgoList = new List<NonApprovedAllowedAlgo>();
            NonApprovedAllowedAlgoNSCList = new List<NonApprovedAllowedAlgoNSC>();
            NonApprovedNotAllowedAlgoList = new List<NonApprovedNotAllowedAlgo>();
            SecFunImplList = new List<SecFunImpl>();
            EntropySourceList = new List<EntropySource>();
            PortInterfaceList = new List<PortInterface>();
            AuthMethodList = new List<AuthMethod>();
            RoleList = new List<Role>();
            ApprovedServiceList = new List<ApprovedService>();
            NonApprovedServiceList = new List<NonApprovedService>();
            PhSecMechanismList = new List<PhSecMechanism>();
            EfpEftInfoList = new List<EfpEftInfo>();
            HardnessTestTempList = new List<HardnessTestTemp>();
            StorageAreaList = new List<StorageArea>();
            SspInputOutputList = new List<SspInputOutput>();
            SspZeroizationList = new List<SspZeroization>();
            SspList = new List<Ssp>();
            PreOpSelfTestList = new List<PreOpSelfTest>();
            CondSelfTestList = new List<CondSelfTest>();
            ErrorStateList = new List<ErrorState>();
            ReferenceList = new List<string>();

        }

        /// <summary>
        /// Upgrade constructor: SchemaVersion takes the current ClassSchemaVersion, not the old
        /// record's value, so the result always reports 2.8.4. Nested objects go through their copy
        /// constructors, and each list is rebuilt with ConvertAll and a per-element copy
        /// constructor, giving new lists of new objects. A null list or object in oldModule throws
        /// NullReferenceException at that step, and the parts before it are already set.
        /// </summary>
        public Module(Module_2_8_3 oldModule)
        {
            SchemaVersion = ClassSchemaVersion;
            LabInfo = new LabInfo(oldModule.LabInfo);
            VendorInfo = new VendorInfo(oldModule.VendorInfo);
            ModuleInfo = new ModuleInfo(oldModule.ModuleInfo);
            SecurityLevelInfo = new SecurityLevelInfo(oldModule.SecurityLevelInfo);
            SupplementalSettingList = oldModule.SupplementalSettingList.ConvertAll(
                x => new SupplementalSetting(x)
                );
            CavpCertSet = new CavpCertSet(oldModule.CavpCertSet); 
            EsvCertList = oldModule.EsvCertList.ConvertAll(
                x => new EsvCert(x)
                );
            // Strings are immutable, so the identity projection is enough to produce an
            // independent list of the same values.
            EsvItarCertList = oldModule.EsvItarCertList.ConvertAll(
                x => x
                );
            TestedHwList = oldModule.TestedHwList.ConvertAll(
                x => new TestedHw(x)
                );
            TestedSwFwHyList = oldModule.TestedSwFwHyList.ConvertAll(
                x => new TestedSwFwHy(x)
                );
            TestedHyHwList = oldModule.TestedHyHwList.ConvertAll(
                x => new TestedHyHw(x)
                );
            OpEnvSwFwHyTestedList = oldModule.OpEnvSwFwHyTestedList.ConvertAll(
                x => new OpEnvSwFwHyTested(x)
                );
            OpEnvSwFwHyVAList = oldModule.OpEnvSwFwHyVAList.ConvertAll(
                x => new OpEnvSwFwHyVA(x)
                );
            ModeOfOpList = oldModule.ModeOfOpList.ConvertAll(
                x => new ModeOfOp(x)
                );
            VendorAffirmedAlgoList = oldModule.VendorAffirmedAlgoList.ConvertAll(
                x => new VendorAffirmedAlgo(x)
                );
            NonApprovedAllowedAlgoList = oldModule.NonApprovedAllowedAlgoList.ConvertAll(
                x => new NonApprovedAllowedAlgo(x)
                );
            NonApprovedAllowedAlgoNSCList = oldModule.NonApprovedAllowedAlgoNSCList.ConvertAll(
                x => new NonApprovedAllowedAlgoNSC(x)
                );
            NonApprovedNotAllowedAlgoList = oldModule.NonApprovedNotAllowedAlgoList.ConvertAll(
                x => new NonApprovedNotAllowedAlgo(x)
                );
            SecFunImplList = oldModule.SecFunImplList.ConvertAll(
                x => new SecFunImpl(x)
                );
            EntropySourceList = oldModule.EntropySourceList.ConvertAll(
                x => new EntropySource(x)
                );
            PortInterfaceList = oldModule.PortInterfaceList.ConvertAll(
                x => new PortInterface(x)
                );
            AuthMethodList = oldModule.AuthMethodList.ConvertAll(
                x => new AuthMethod(x)
                );
            RoleList = oldModule.RoleList.ConvertAll(
                x => new Role(x)
                );
            ApprovedServiceList = oldModule.ApprovedServiceList.ConvertAll(
                x => new ApprovedService(x)
                );
            NonApprovedServiceList = oldModule.NonApprovedServiceList.ConvertAll(
                x => new NonApprovedService(x)
                );
            PhSecMechanismList = oldModule.PhSecMechanismList.ConvertAll(
                x => new PhSecMechanism(x)
                );
            EfpEftInfoList = oldModule.EfpEftInfoList.ConvertAll(
                x => new EfpEftInfo(x)
                );
            HardnessTestTempList = oldModule.HardnessTestTempList.ConvertAll(
                x => new HardnessTestTemp(x)
                );
            StorageAreaList = oldModule.StorageAreaList.ConvertAll(
                x => new StorageArea(x)
                );
            SspInputOutputList = oldModule.SspInputOutputList.ConvertAll(
                x => new SspInputOutput(x)
                );
            SspZeroizationList = oldModule.SspZeroizationList.ConvertAll(
                x => new SspZeroization(x)
                );
            SspList = oldModule.SspList.ConvertAll(
                x => new Ssp(x)
                );
            PreOpSelfTestList = oldModule.PreOpSelfTestList.ConvertAll(
                x => new PreOpSelfTest(x)
                );
            CondSelfTestList = oldModule.CondSelfTestList.ConvertAll(
                x => new CondSelfTest(x)
                );
            ErrorStateList = oldModule.ErrorStateList.ConvertAll(
                x => new ErrorState(x)
                );
            // Same identity projection as EsvItarCertList; the new list can be changed without
            // touching oldModule's list.
            ReferenceList = oldModule.ReferenceList.ConvertAll(
                x => x
                );
        }

        /// <summary>
        /// Returns true only when an entry whose Name equals suppName exactly (ordinal,
        /// case-sensitive) exists and its nullable Setting is true. A missing entry, a null Setting
        /// or a false Setting all give false. Find stops at the first match, so a later duplicate
        /// name is never seen. An entry with a null Name throws NullReferenceException if Find
        /// reaches it before a match.
        /// </summary>
        public bool GetSupplementalSetting( string suppName)
        {
            SupplementalSetting supplementalSetting = SupplementalSettingList.Find(x => x.Name.Equals(suppName));

            if ( supplementalSetting == null ) 
                return false;
            // Checked before the true/false tests; comparing a null Setting against true or false
            // would also yield false, so this only makes the null case explicit.
            if ( supplementalSetting.Setting == null ) 
                return false;
            if ( supplementalSetting.Setting == true ) 
                return true;
            if ( supplementalSetting.Setting == false ) 
                return false;
            // Not reachable once Setting is known to be non-null, because it must then be true or
            // false; it is kept to satisfy the compiler's return-path check.
            return false;
        }

        /// <summary>
        /// A mutable static field, not a const, and not an instance property. System.Text.Json
        /// writes only instance properties by default, so it never appears in JSON; the
        /// SchemaVersion property carries it. Changing this field affects every Module constructed
        /// afterwards.
        /// </summary>
        public static string ClassSchemaVersion = "2.8.4";
        /// <summary>
        /// Set by both constructors. When JSON is deserialized, the stored value replaces the one
        /// the constructor wrote, so an older file keeps its own version string.
        /// </summary>
        [JsonPropertyName("schemaVersion")]
        public string SchemaVersion { get; set; }
        [JsonPropertyName("labInfo")]
        public LabInfo LabInfo { get; set; }
        [JsonPropertyName("vendorInfo")]
        public VendorInfo VendorInfo { get; set; }

        [JsonPropertyName("moduleInfo")]
        public ModuleInfo ModuleInfo { get; set; }
        [JsonPropertyName("securityLevelInfo")]
        public SecurityLevelInfo SecurityLevelInfo { get; set; }
        [JsonPropertyName("supplementalSettingList")]
        public List<SupplementalSetting> SupplementalSettingList { get; set; }
        [JsonPropertyName("cavpCertSet")]
        public CavpCertSet CavpCertSet { get; set; }
        [JsonPropertyName("esvCertList")]
        public List<EsvCert> EsvCertList { get; set; }
        [JsonPropertyName("esvItarCertList")]
        public List<string> EsvItarCertList { get; set; }
        [JsonPropertyName("testedHwList")]
        public List<TestedHw> TestedHwList { get; set; }
        [JsonPropertyName("testedSwFwHyList")]
        public List<TestedSwFwHy> TestedSwFwHyList { get; set; }
        [JsonPropertyName("testedHyHwList")]
        public List<TestedHyHw> TestedHyHwList { get; set; }
        [JsonPropertyName("opEnvSwFwHyTestedList")]
        public List<OpEnvSwFwHyTested> OpEnvSwFwHyTestedList { get; set; }
        [JsonPropertyName("opEnvSwFwHyVAList")]
        public List<OpEnvSwFwHyVA> OpEnvSwFwHyVAList { get; set; }
        [JsonPropertyName("modeOfOpList")]
        public List<ModeOfOp> ModeOfOpList { get; set; }
        [JsonPropertyName("vendorAffirmedAlgoList")]
        public List<VendorAffirmedAlgo> VendorAffirmedAlgoList { get; set; }
        [JsonPropertyName("nonApprovedAllowedAlgoList")]
        public List<NonApprovedAllowedAlgo> NonApprovedAllowedAlgoList { get; set; }
        [JsonPropertyName("nonApprovedAllowedAlgoNSCList")]
        public List<NonApprovedAllowedAlgoNSC> NonApprovedAllowedAlgoNSCList { get; set; }
        [JsonPropertyName("nonApprovedNotAllowedAlgoList")]
        public List<NonApprovedNotAllowedAlgo> NonApprovedNotAllowedAlgoList { get; set; }
        [JsonPropertyName("secFunImplList")]
        public List<SecFunImpl> SecFunImplList { get; set; }
        [JsonPropertyName("entropySourceList")]
        public List<EntropySource> EntropySourceList { get; set; }
        [JsonPropertyName("portInterfaceList")]
        public List<PortInterface> PortInterfaceList { get; set; }
        [JsonPropertyName("authMethodList")]
        public List<AuthMethod> AuthMethodList { get; set; }
        [JsonPropertyName("roleList")]
        public List<Role> RoleList { get; set; }
        [JsonPropertyName("approvedServiceList")]
        public List<ApprovedService> ApprovedServiceList { get; set; }
        [JsonPropertyName("nonApprovedServiceList")]
        public List<NonApprovedService> NonApprovedServiceList { get; set; }
        [JsonPropertyName("phSecMechanismList")]
        public List<PhSecMechanism> PhSecMechanismList { get; set; }
        [JsonPropertyName("efpEftInfoList")]
        public List<EfpEftInfo> EfpEftInfoList { get; set; }
        [JsonPropertyName("hardnessTestTempList")]
        public List<HardnessTestTemp> HardnessTestTempList { get; set; }
        [JsonPropertyName("storageAreaList")]
        public List<StorageArea> StorageAreaList { get; set; }
        [JsonPropertyName("sspInputOutputList")]
        public List<SspInputOutput> SspInputOutputList { get; set; }
        [JsonPropertyName("sspZeroizationList")]
        public List<SspZeroization> SspZeroizationList { get; set; }
        [JsonPropertyName("sspList")]
        public List<Ssp> SspList { get; set; }
        [JsonPropertyName("preOpSelfTestList")]
        public List<PreOpSelfTest> PreOpSelfTestList { get; set; }
        [JsonPropertyName("condSelfTestList")]
        public List<CondSelfTest> CondSelfTestList { get; set; }
        [JsonPropertyName("errorStateList")]
        public List<ErrorState> ErrorStateList { get; set; }
        [JsonPropertyName("referenceList")]
        public List<string> ReferenceList { get; set; }
        /// <summary>
        /// Combines three name sources in a fixed order: the CAVP implementation display names,
        /// then the non-approved allowed algorithm names, then the security function implementation
        /// names. Only the first group is deduplicated. For example, display names X, X and Y
        /// contribute X and Y once, but an SFI also named X still adds a second X.
        /// NonApprovedAllowedAlgoNSCList is not included.
        /// </summary>
        public List<string> GetAlgoAndSFIList()
        {
            List<string> algoAndSfiList = new List<string>();
            // Distinct uses default string equality, which is case-sensitive, so "AES" and "aes"
            // both remain. The ToList before it only materializes the projection.
            algoAndSfiList.AddRange(CavpCertSet.CavpImplAlgoList.Select(x => x.AlgoDisplayName).ToList().Distinct());
            algoAndSfiList.AddRange(NonApprovedAllowedAlgoList.Select(x => x.Name).ToList());
            algoAndSfiList.AddRange(SecFunImplList.Select(x => x.Name).ToList());
            return algoAndSfiList;
        }

        /// <summary>
        /// Looks for algoModeName in the two allowed non-approved lists, and only there;
        /// NonApprovedNotAllowedAlgoList is never consulted. Matching is ordinal and
        /// case-sensitive. A null argument makes every Equals call return false, so the result is
        /// false. An entry with a null Name throws NullReferenceException when the search reaches
        /// it.
        /// </summary>
        public bool NonAppAlgoExists(string algoModeName)
        {
            if ( NonApprovedAllowedAlgoList.Exists(x => x.Name.Equals(algoModeName)))
            {
                return true;
            }
            if ( NonApprovedAllowedAlgoNSCList.Exists( x => x.Name.Equals(algoModeName)))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Module header data. CommentsRound and Count are plain ints that start at 0, and Itar and
    /// AddToMipList start as false.
    /// </summary>
    public class ModuleInfo
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("cstlTid")]
        public string CstlTid { get; set; }
        [JsonPropertyName("csecTid")]
        public string CsecTid { get; set; }
        [JsonPropertyName("transmissionCode")]
        public string TransmissionCode { get; set; }
        [JsonPropertyName("scenario")]
        public string Scenario { get; set; }
        [JsonPropertyName("explanation")]
        public string Explanation { get; set; }
        [JsonPropertyName("commentsRound")]
        public int CommentsRound { get; set; }
        [JsonPropertyName("fipsVersion")]
        public string FipsVersion { get; set; }
        [JsonPropertyName("count")]
        public int Count { get; set; }
        [JsonPropertyName("description")]
        public string Description { get; set; }
        [JsonPropertyName("embodiment")]
        public string Embodiment { get; set; }
        [JsonPropertyName("type")]
        public string Type { get; set; }
        [JsonPropertyName("opEnvType")]
        public string OpEnvType { get; set; }
        [JsonPropertyName("itar")]
        public bool Itar { get; set; }
        [JsonPropertyName("addToMipList")]
        public bool AddToMipList { get; set; }
        [JsonPropertyName("certificateCaveat")]
        public string CertificateCaveat { get; set; }
        [JsonPropertyName("pivCertNumber")]
        public string PivCertNumber { get; set; }
        [JsonPropertyName("specialInstructions")]
        public string SpecialInstructions { get; set; }

        /// <summary>
        /// Integers and booleans are set to their default values explicitly. Only the strings need
        /// setting to avoid nulls.
        /// </summary>
        public ModuleInfo()
        {
            Name = "";
            CstlTid = "";
            CsecTid = "";
            TransmissionCode = "";
            Scenario = "";
            Explanation = "";
            CommentsRound = 0;
            FipsVersion = "";
            Count = 0;
            Description = "";
            Embodiment = "";
            Type = "";
            OpEnvType = "";
            Itar = false;
            AddToMipList = false;
            CertificateCaveat = "";
            PivCertNumber = "";
            SpecialInstructions = "";
        }
        /// <summary>
        /// Copies each value directly; every property here is a string, int or bool, so the copy is
        /// fully independent of other.
        /// </summary>
        public ModuleInfo( ModuleInfo other)
        {
            Name = other.Name;
            CstlTid = other.CstlTid;
            CsecTid = other.CsecTid;
            TransmissionCode = other.TransmissionCode;
            Scenario = other.Scenario;
            Explanation = other.Explanation;
            CommentsRound = other.CommentsRound;
            FipsVersion = other.FipsVersion;
            Count = other.Count;
            Description = other.Description;
            Embodiment = other.Embodiment;
            Type = other.Type;
            OpEnvType = other.OpEnvType;
            Itar = other.Itar;
            AddToMipList = other.AddToMipList;
            CertificateCaveat = other.CertificateCaveat;
            PivCertNumber = other.PivCertNumber;
            SpecialInstructions = other.SpecialInstructions;
        }
    }

    /// <summary>
    /// A non-approved allowed algorithm: a Name used for lookups by Module, a list of properties,
    /// an implementation name and a reference string.
    /// </summary>
    public class NonApprovedAllowedAlgo
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("algoPropList")]
        public List<AlgoPropSimple> AlgoPropList { get; set; }
        [JsonPropertyName("implName")]
        public string ImplName { get; set; }
        [JsonPropertyName("reference")]
        public string Reference { get; set; }

        /// <summary>
        /// Starts with an empty AlgoPropList, so entries can be added without a null check.
        /// </summary>
        public NonApprovedAllowedAlgo()
        {
            Name = "";
            AlgoPropList = new List<AlgoPropSimple>();
            ImplName = "";
            Reference = "";
        }
        /// <summary>
        /// ToList produces a new list, so adding or removing entries on the copy leaves other's
        /// list unchanged. The elements are placed in the new list as they are and do not go
        /// through a copy constructor, unlike the lists in Module's upgrade constructor. A null
        /// other.AlgoPropList throws.
        /// </summary>
        public NonApprovedAllowedAlgo( NonApprovedAllowedAlgo other)
        {
            Name = other.Name;
            AlgoPropList = other.AlgoPropList.ToList();
            ImplName = other.ImplName;
            Reference = other.Reference;
        }
    }

    /// <summary>
    /// Entry keyed by Name; Module.NonAppAlgoExists searches this type's list alongside
    /// NonApprovedAllowedAlgoList.
    /// </summary>
    public class NonApprovedAllowedAlgoNSC: IComparable
    {

        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("caveat")]
        public string Caveat { get; set; }
        [JsonPropertyName("useFunction")]
        public string UseFunction { get; set; }

        public NonApprovedAllowedAlgoNSC()
        {
            Name = "";
            Caveat = "";
            UseFunction = "";
        }
        /// <summary>
        /// Copies three immutable strings, so the new object is independent of other.
        /// </summary>
        public NonApprovedAllowedAlgoNSC(NonApprovedAllowedAlgoNSC other)
        {
            Name = other.Name;
            Caveat = other.Caveat;
            UseFunction = other.UseFunction;
        }

        /// <summary>
        /// Same ordering as ModeOfOp: a culture-sensitive comparison of Name, with a null Name
        /// first. A non-matching argument type throws InvalidCastException, and a null argument
        /// throws NullReferenceException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            NonApprovedAllowedAlgoNSC other = (NonApprovedAllowedAlgoNSC)obj;
            return string.Compare(this.Name, other.Name);
        }
    }

    /// <summary>
    /// A name paired with its UseFunction text. Module.NonAppAlgoExists does not search this type's
    /// list.
    /// </summary>
    public class NonApprovedNotAllowedAlgo : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("useFunction")]
        public string UseFunction { get; set; }

        public NonApprovedNotAllowedAlgo()
        {
            Name = "";
            UseFunction = "";
        }
        /// <summary>
        /// Copies both strings; a null other throws NullReferenceException.
        /// </summary>
        public NonApprovedNotAllowedAlgo( NonApprovedNotAllowedAlgo other)
        {
            Name = other.Name;
            UseFunction = other.UseFunction;
        }
        /// <summary>
        /// Orders by Name in the same way as the other IComparable entries in this document, so
        /// List.Sort() on a list of these sorts by name alone. Entries with equal names compare as
        /// 0 and may end up in either order.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            NonApprovedNotAllowedAlgo other = (NonApprovedNotAllowedAlgo)obj;
            return string.Compare(this.Name, other.Name);
        }
    }
}
