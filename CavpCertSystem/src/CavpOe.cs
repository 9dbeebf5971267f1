/*
 * Names an operating environment by id and name. Equality and sort order both use Name only, so
 * two entries with different OeId but the same name count as equal and sort together. ToString
 * gives the name for display.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class CavpOe : IComparable<CavpOe>, IEquatable<CavpOe>
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("oeId")]
        public int OeId { get; set; }

        public CavpOe()
        {
            Name = "";
            OeId = 0;
        }

        public CavpOe(CavpOe other)
        {
            Name = other.Name;
            OeId = other.OeId;
        }

        override public string ToString()
        {
            return Name;
        }

        // Implement the IEquatable interface
        public bool Equals(CavpOe? other)
        {
            if (other == null) return false;
            return (Name == other.Name);
        }

        // Implement the IComparable Interface to support sorting
        public int CompareTo(CavpOe? other)
        {
            // Any positive result places this instance after a null, so nulls sort first.
            if (other == null) { return 99; }
            // Sort by Name
            return string.Compare(Name, other.Name);
        }
    }
}
