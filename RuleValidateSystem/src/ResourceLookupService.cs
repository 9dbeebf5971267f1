/*
 * Checks that every implemented algorithm display name of the current module appears in the
 * canonical algorithm list from AlgorithmsService, and reports the names that are missing.
 */
using CavpCertSystem;
using CmvpModule;
using CmvpResources.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RuleValidateSystem
{
    public class ResourceLookupService
    {
        private Module _curMod;
        private AlgorithmsService _algorithmsService;

        public ResourceLookupService(Module curMod, AlgorithmsService algorithmsService)
        {
            _curMod = curMod;
            _algorithmsService = algorithmsService;
        }

        public (bool, string) FindFromList()
        {
            List<string> notFound = new List<string>();
            List<string> implAlgoList = _curMod.CavpCertSet.CavpImplAlgoList
                    .Select(x => x.AlgoDisplayName).ToList();

            
            foreach (string item in implAlgoList)
            {
                if (_algorithmsService.GetCanonicalAlgorithms().Contains(item) == false)
                {
                    notFound.Add(item);
                }
            }
            if (notFound.Count == 0)
            {
                return (true, "");
            }
            // Missing names are joined with commas and no spaces, in list order and keeping
            // duplicates; for example, implemented A, B, C with only A canonical gives (false,
            // "B,C").
            return (false, String.Join(",",notFound));

           
        }
    }
}
