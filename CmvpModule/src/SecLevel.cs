/*
 * Pairs a section number with a level for JSON. DynamicLinqType lets System.Linq.Dynamic.Core
 * string expressions refer to the type.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Linq.Dynamic.Core.CustomTypeProviders;

namespace CmvpModule
{
    [DynamicLinqType]
    public class SecLevel
    {
        [JsonPropertyName("section")]
        public int Section { get; set; }

        [JsonPropertyName("level")]
        public int Level { get; set; }

        /// <summary>
        /// Leaves Section and Level at 0.
        /// </summary>
        public SecLevel()
        {
        }

        public SecLevel(SecLevel other)
        {
            Section = other.Section;
            Level = other.Level;
        }

        public SecLevel(int section, int level)
        {
            Section = section;
            Level = level;
        }
    }
}
