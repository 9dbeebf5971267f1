/*
 * Describes a security function implementation as JSON-bound data: a name, a description, a list
 * of (id, abbreviation) type pairs, simple property entries and algorithm implementations. One
 * constructor clones another SecFunImpl element by element. A second builds one from a
 * SecFunImpl_2_8_3, whose single id and type become a one-item SfTypeList. AlgorithmListStr gives
 * one display string per algorithm, and instances sort by Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using CmvpModule.DTOs;
using CmvpModule.Services;
using CmvpResources;

namespace CmvpModule
{
    /// <summary>
    /// Lets numbers be read from quoted JSON strings when this type is deserialized.
    /// </summary>
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class SecFunImpl : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }   

        [JsonPropertyName("sfTypeList")]
        public List<SecurityFunctionPair> SfTypeList { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("sfPropList")]
        public List<AlgoPropSimple> SfPropList { get; set; }

        [JsonPropertyName("algorithmList")]
        public List<AlgorithmImpl> AlgorithmList { get; set; }

        /// <summary>
        /// Rebuilt on every read and excluded from JSON. It holds one string per AlgorithmImpl from
        /// AlgoNameAndProps, in list order, and is empty when AlgorithmList is empty.
        /// </summary>
        [JsonIgnore]
        public List<string> AlgorithmListStr
        {
            get
            {
                List<string> ret = new List<string> { };
                foreach (AlgorithmImpl a in AlgorithmList)
                {
                    ret.Add(a.AlgoNameAndProps());
                }
                return ret;
            }
        }

        public SecFunImpl()
        {
            Name = "";
            SfTypeList = new List<SecurityFunctionPair>();
            Description = "";
            SfPropList = new List<AlgoPropSimple>();
            AlgorithmList = new List<AlgorithmImpl>();
        }

        public SecFunImpl(SecFunImpl other)
        {
            Name = other.Name;
            SfTypeList = other.SfTypeList.ConvertAll(x => new SecurityFunctionPair(x));   // x -> new SecurityFunctionPair(x) (defines converter function)
            Description = other.Description;
            SfPropList = other.SfPropList.ConvertAll(x => new AlgoPropSimple(x));   // x -> new AlgoPropSimple(x) (defines converter function)
            AlgorithmList = other.AlgorithmList.ConvertAll(x => new AlgorithmImpl(x));
        }

        /// <summary>
        /// The source's SfId and Type become SecurityFunctionPair(SfId, Type), so SfTypeList has
        /// exactly one entry after this constructor. The property and algorithm lists are rebuilt
        /// element by element through the AlgoPropSimple and AlgorithmImpl constructors.
        /// </summary>
        public SecFunImpl(SecFunImpl_2_8_3 other_2_8_3)
        {
            Name = other_2_8_3.Name;
            SfTypeList = new List<SecurityFunctionPair>();
            SfTypeList.Add(new SecurityFunctionPair(other_2_8_3.SfId, other_2_8_3.Type));
            Description = other_2_8_3.Description;
            SfPropList = other_2_8_3.SfPropList.ConvertAll(x => new AlgoPropSimple(x));   // x -> new AlgoPropSimple(x) (defines converter function)
            AlgorithmList = other_2_8_3.AlgorithmList.ConvertAll(x => new AlgorithmImpl(x));
        }

        int IComparable.CompareTo(object? obj)
        {
            SecFunImpl other = (SecFunImpl)obj;
            return string.Compare(Name, other.Name);
        }
    }
}
