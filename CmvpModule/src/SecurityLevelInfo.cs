using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;
using System.Linq.Dynamic.Core.CustomTypeProviders;

namespace CmvpModule
{
    /// <summary>
    /// Holds a level for each section plus the overall level. It is registered with Dynamic LINQ
    /// for query strings.
    /// </summary>
    [DynamicLinqType]
    public class SecurityLevelInfo
    {
        [JsonPropertyName("secLevels")]
        public List<SecLevel> SecLevels { get; set; }

        [JsonPropertyName("overallLevel")]
        public int OverallLevel { get; set; }

        public SecurityLevelInfo()
        {
            OverallLevel = 0;
            SecLevels = new List<SecLevel>();
        }

        /// <summary>
        /// The new list holds copies of the source's SecLevel objects.
        /// </summary>
        public SecurityLevelInfo(SecurityLevelInfo other)
        {
            OverallLevel = other.OverallLevel;
            SecLevels = other.SecLevels.Select(x => new SecLevel(x)).ToList();
        }

        /// <summary>
        /// Returns the level of the first entry with that section number. If the section has no
        /// entry, it returns 0, the same value used for N/A.
        /// </summary>
        public int GetLevel(int selLevelNum)
        {
            SecLevel secLevel = SecLevels.Find(x => x.Section == selLevelNum);
            if (secLevel == null)
            {
                return 0;
            }
            return secLevel.Level;
        }

        //Return false if any individual section's level is higher than overall level
        public bool AnySectionsHigherCheck()
        {
            foreach (SecLevel l in SecLevels)
            {
                if (l.Level > OverallLevel)
                {
                    return false;
                }
            }
            return true;
        }

        //Return true if every mandatory section is present and not set to N/A (level 0)
        public bool InvalidNACheck()
        {
            // List of mandatory sections
            int[] mandatorySections = { 1, 2, 3, 4, 9, 10, 11 };

            // Each section must have an entry with a non-zero level. The first section that is
            // missing or at 0 makes the check fail.
            foreach (int sectNum in mandatorySections)
            {
                SecLevel currSect = SecLevels.Find(x => x.Section == sectNum);
                if (currSect == null)
                {
                    return false;
                }

                if (currSect.Level == 0)
                {
                    return false;
                }
            }
            
            return true;
        }

        //Return true if all 12 sections are present with a valid section number
        public bool AllSectionsPresentCheck()
        {
            // Sections 1 to 12 must each appear at least once. Levels are not checked, so a
            // section at 0 still counts as present.
            int[] mandatorySections = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

            foreach (int sectNum in mandatorySections)
            {
                SecLevel currSect = SecLevels.Find(x => x.Section == sectNum);
                if (currSect == null)
                {
                    return false;
                }
            }
            
            return true;
        }
    }
}
