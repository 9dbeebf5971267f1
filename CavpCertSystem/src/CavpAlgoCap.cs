/*
 * Models one node of an algorithm capability tree read from JSON. Each node carries an id, the
 * property it belongs to, a display name, a value and nested child nodes. The copy constructor
 * rebuilds the whole tree recursively, so the copy shares no node objects with its source, and it
 * turns null strings into empty ones. The group checks and ChildrenMatch classify a node from its
 * display name, value and children, while equality looks only at CapabilityId.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    /// <summary>
    /// Lets the integer fields be read from JSON strings such as "12" as well as from plain
    /// numbers.
    /// </summary>
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class CavpAlgoCap : IEquatable<CavpAlgoCap>
    {
        [JsonPropertyName("capabilityId")]
        public int CapabilityId { get; set; }
        [JsonPropertyName("propertyId")]
        public int PropertyId { get; set; }
        [JsonPropertyName("propertyDisplayName")]
        public string PropertyDisplayName { get; set; }
        [JsonPropertyName("capabilityValue")]
        public string CapabilityValue { get; set; }

        [JsonPropertyName("childCapabilities")]
        public List<CavpAlgoCap> ChildCapabilities { get; set; }

        public CavpAlgoCap()
        {
            CapabilityId = 0;
            PropertyId = 0;
            PropertyDisplayName = "";
            CapabilityValue = "";
            ChildCapabilities = new List<CavpAlgoCap>();
        }

        /// <summary>
        /// Each child goes through this same constructor, so nested levels are copied all the way
        /// down.
        /// </summary>
        public CavpAlgoCap(CavpAlgoCap algoCap)
        {
            CapabilityId = algoCap.CapabilityId;
            PropertyId = algoCap.PropertyId;
            PropertyDisplayName = algoCap.PropertyDisplayName ?? "";
            CapabilityValue = algoCap.CapabilityValue ?? "";
            ChildCapabilities = new List<CavpAlgoCap>();
            if (algoCap.ChildCapabilities != null)
            {
                foreach (CavpAlgoCap prop in algoCap.ChildCapabilities)
                {
                    ChildCapabilities.Add(new CavpAlgoCap(prop));
                }
            }
        }

        public bool IsCapabilitiesGroup()
        {
            return PropertyDisplayName.Equals("Capabilities") && CapabilityValue == null;
        }

        public bool IsPropertiesGroup()
        {
            return PropertyDisplayName.Equals("Properties") && CapabilityValue == null;
        }

        /// <summary>
        /// True only for a node with a null value and at least one child, where every child has the
        /// same PropertyId as this node. A node with a value, or with no children, gives false.
        /// </summary>
        public bool ChildrenMatch()
        {
            if (CapabilityValue != null) { return false; }
            if (ChildCapabilities == null || ChildCapabilities.Count == 0) { return false; }
            foreach (CavpAlgoCap propChild in ChildCapabilities)
            {
                if (propChild.PropertyId != PropertyId)
                {
                    return false;
                }
            }
            return true;
        }

        // Implement the IEquatable interface
        public bool Equals(CavpAlgoCap? other)
        {
            // Nodes with equal CapabilityId are equal even when their names, values or children
            // differ, so List.Contains over capabilities matches on the id alone.
            if (CapabilityId == other.CapabilityId) { return true; }
            return false;
        }
    }
}
