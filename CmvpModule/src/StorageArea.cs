/*
 * Names a storage area with a description and a persistence type for JSON, with empty defaults, a
 * copy constructor and ordering by Name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class StorageArea : IComparable
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("persistenceType")]
        public string PersistenceType { get; set; }

        /// <summary>
        /// All three strings start empty, so a new area serializes with "" values instead of nulls.
        /// </summary>
        public StorageArea()
        {
            Name = "";
            Description = "";
            PersistenceType = "";
        }
        public StorageArea(StorageArea other)
        {
            Name = other.Name;
            Description = other.Description;
            PersistenceType = other.PersistenceType;
        }

        /// <summary>
        /// obj must be a non-null StorageArea; a different type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        int IComparable.CompareTo(object? obj)
        {
            StorageArea other = (StorageArea)obj;
            return string.Compare(Name, other.Name);
        }
    }
}
