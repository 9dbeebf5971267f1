/*
 * Holds a numbered, named setting whose value is a nullable Boolean, giving three states: true,
 * false and null. The default constructor starts it at null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class SupplementalSetting
    {
        [JsonPropertyName("suppId")]
        public int SuppId { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// A null Setting is written to JSON as null.
        /// </summary>
        [JsonPropertyName("setting")]
        public Boolean? Setting { get; set; }

        public SupplementalSetting()
        {
            Name = "";
            SuppId = 0;
            Setting = null;
        }

        public SupplementalSetting(SupplementalSetting other)
        {
            Name = other.Name;
            SuppId = other.SuppId;
            Setting = other.Setting;
        }
    }
}
