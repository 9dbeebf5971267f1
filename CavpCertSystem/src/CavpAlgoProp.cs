/*
 * Holds a named property value with nested child properties. It is built either by deep-copying
 * another property or from a single capability node, whose children are not carried over.
 * Instances sort by Name then PropertyValue, print as an indented text block, and compare equal by
 * name, value, id and an order-independent match of their child lists. Equals checks the children
 * through List.Contains, which calls this same Equals, so the comparison recurses down the whole
 * tree.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    // Used for matching Children, Sorting, and Display
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class CavpAlgoProp : IComparable, IEquatable<CavpAlgoProp>
    {
        [JsonPropertyName("propertyId")]
        public int PropertyId { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("propertyValue")]
        public string PropertyValue { get; set; }
        [JsonPropertyName("childPropList")]
        public List<CavpAlgoProp>? ChildPropList { get; set; }

        public CavpAlgoProp()
        {
            Name = "";
            PropertyValue = "";
            PropertyId = 0;
            ChildPropList = new List<CavpAlgoProp>();
        }

        /// <summary>
        /// Deep copy: each child is copied through this constructor again, and null strings become
        /// empty.
        /// </summary>
        public CavpAlgoProp(CavpAlgoProp algoProp)
        {
            Name = algoProp.Name ?? "";
            PropertyValue = algoProp.PropertyValue ?? "";
            PropertyId = algoProp.PropertyId;
            ChildPropList = new List<CavpAlgoProp>();
            if (algoProp.ChildPropList != null)
            {
                foreach (CavpAlgoProp prop in algoProp.ChildPropList)
                {
                    ChildPropList.Add(new CavpAlgoProp(prop));
                }
            }
        }

        /// <summary>
        /// Only the node's own fields are taken and ChildPropList starts empty, so any child
        /// capabilities of algoCap are left out.
        /// </summary>
        public CavpAlgoProp(CavpAlgoCap algoCap)
        {
            Name = algoCap.PropertyDisplayName;
            PropertyValue = algoCap.CapabilityValue;
            PropertyId = algoCap.PropertyId;
            ChildPropList = new List<CavpAlgoProp>();
        }

        // Implement the CompareTo method required by the System.IComparable interface
        int IComparable.CompareTo(object obj)
        {
            // Any object that is not a CavpAlgoProp makes this cast throw InvalidCastException.
            CavpAlgoProp otherProp = (CavpAlgoProp)obj;
            // Sort by Name else by PropertyValue
            int compVal = string.Compare(Name, otherProp.Name);
            if (compVal != 0)
            {
                return compVal;
            }
            return string.Compare(PropertyValue, otherProp.PropertyValue);
        }

        public override string ToString()
        {
            // Only the first line of each child's block gets the two-space indent, and a newline
            // follows the child's own trailing newline. For example, Mode: CBC with one child Key:
            // 128 gives "Mode: CBC\n  Key: 128\n\n".
            string outString = Name + ": " + PropertyValue + Environment.NewLine;
            foreach (CavpAlgoProp innerProp in ChildPropList)
            {
                outString = outString + "  " + innerProp.ToString() + Environment.NewLine;
            }
            return outString;
        }

        // Implement the IEquatable interface
        public bool Equals(CavpAlgoProp? other)
        {
            if (string.Equals(Name, other.Name) && string.Equals(PropertyValue, other.PropertyValue) && PropertyId == other.PropertyId)
            {
                if (ChildPropList == null)
                {
                    if (other.ChildPropList == null) { return true; }
                    return false;
                }
                if (other.ChildPropList == null) { return false; }
                // Two empty child lists count as equal at once.
                if (ChildPropList.Count == 0 && other.ChildPropList.Count == 0) { return true; }
                // Each side's children must all appear in the other. Duplicates are not counted,
                // so children [A, A] and [A] compare equal.
                foreach (CavpAlgoProp prop in ChildPropList)
                {
                    if (!other.ChildPropList.Contains(prop)) { return false; }
                }
                foreach (CavpAlgoProp prop in other.ChildPropList)
                {
                    if (!ChildPropList.Contains(prop)) { return false; }
                }
                return true;
            }
            return false;
        }
    }
}
