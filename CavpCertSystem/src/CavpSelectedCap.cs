/*
 * Tree node for a selected capability, holding an id, display text and child nodes.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    public class CavpSelectedCap
    {
        public int CapabilityId { get; set; }
        public string DisplayText { get; set; }
        public List<CavpSelectedCap> ChildCapabilities { get; set; }

        public CavpSelectedCap()
        {
            CapabilityId = 0;
            DisplayText = "";
            ChildCapabilities = new List<CavpSelectedCap>();
        }

        public CavpSelectedCap(CavpSelectedCap other)
        {
            CapabilityId = other.CapabilityId;
            DisplayText = other.DisplayText;
            // The new list holds the same child objects, so this copy goes one level deep, unlike
            // the recursive copy in CavpAlgoCap.
            ChildCapabilities = other.ChildCapabilities.ToList();
        }
    }
}
