/*
 * Maps a physical port to a list of logical interfaces and a data-passes string for JSON storage.
 * The list can also be read as one multi-line string. The copy constructor gives the copy its own
 * list, and ports sort by PhysicalPort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace CmvpModule
{
    public class PortInterface : IComparable
    {
        [JsonPropertyName("physicalPort")]
        public string PhysicalPort { get; set; }

        [JsonPropertyName("logicalInterfaceList")]
        public List<string> LogicalInterfaceList { get; set; }

        [JsonPropertyName("dataPasses")]
        public string DataPasses { get; set; }

        /// <summary>
        /// Recomputed on every read and kept out of JSON. For ["Data Input", "Control Input"] it
        /// yields the two names on separate lines joined by Environment.NewLine, and an empty list
        /// yields "".
        /// </summary>
        [JsonIgnore]
        public string LogicalInterfaceListStr { get { return string.Join(Environment.NewLine, LogicalInterfaceList); } }

        public PortInterface()
        {
            PhysicalPort = "";
            LogicalInterfaceList = new List<string>();
            DataPasses = "";
        }

        public PortInterface(PortInterface other)
        {
            PhysicalPort = other.PhysicalPort;
            LogicalInterfaceList = other.LogicalInterfaceList.ConvertAll(x => x);   // x -> x (defines converter function)
            DataPasses = other.DataPasses;
        }

        int IComparable.CompareTo(object? obj)
        {
            PortInterface other = (PortInterface)obj;
            return string.Compare(PhysicalPort, other.PhysicalPort);
        }
    }
}
