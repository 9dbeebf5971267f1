/*
 * Checks that the id and name pairs held across a loaded module agree with reference data,
 * collecting a readable message for each problem and optionally overwriting outdated pairs.
 * LoadModule must be called before VerifyIds. VerifyIds reloads the algorithm reference data and
 * runs the certificate set's own checks. It then walks the OE, implementation and ITAR algorithm
 * lists, each security function implementation and each conditional self-test. Algorithm and
 * security-function pairs are looked up in AlgorithmsService under the kinds "ALGO" and "SF", and
 * certificate pairs in the module's own CavpCertSet under "CERT".
 */
using CavpCertSystem;
using CmvpModule;
using CmvpResources.Services;

namespace IdNumVerifySystem
{
    public class IdNumVerify
    {        
        /// <summary>
        /// Reference source for the "ALGO" and "SF" lookups. Its data is refreshed at the start of
        /// every VerifyIds call.
        /// </summary>
        readonly AlgorithmsService _algorithmsService;
        /// <summary>
        /// Stays null until LoadModule runs. VerifyIds and CertNameIdMatch dereference it with the
        /// null-forgiving operator, so calling either first throws a NullReferenceException.
        /// </summary>
        Module? _curModule;
        public IdNumVerify(AlgorithmsService algorithmsService)
        {
            _algorithmsService = algorithmsService;
        }

        public void LoadModule(Module? curModule)
        {
            _curModule = curModule;
        }

        public List<string> VerifyIds(bool fixData)
        {
            // Reloading here makes each run match against the current reference data rather than
            // whatever was loaded by an earlier call.
            _algorithmsService.LoadData();

            var retList = new List<string>();

            // The certificate set's own consistency checks run first, so their messages head the
            // returned list.
            retList.AddRange(_curModule!.CavpCertSet!.CavpCertValIdCheck());
            retList.AddRange(_curModule!.CavpCertSet!.CavpOeListOeIdCheck());

            retList.AddRange(AlgoNameIdMatch(_curModule!.CavpCertSet.CavpOeAlgoList, "CavpCertSet->CavpOeAlgoList", fixData));
            // The same list is matched as algorithms and then as certificates, so its entries must
            // satisfy both IAlgoIdName and ICertIdName.
            retList.AddRange(CertNameIdMatch(_curModule!.CavpCertSet.CavpOeAlgoList, "CavpCertSet->CavpOeAlgoList", fixData));

            retList.AddRange(_curModule!.CavpCertSet!.CavpOeAlgoListOeIdCheck());

            retList.AddRange(AlgoNameIdMatch(_curModule!.CavpCertSet.CavpImplAlgoList, "CavpCertSet->CavpImplAlgoList", fixData));
            retList.AddRange(CertNameIdMatch(_curModule!.CavpCertSet.CavpImplAlgoList, "CavpCertSet->CavpImplAlgoList", fixData));


            // The ITAR list gets only the algorithm match, with no certificate match.
            retList.AddRange(AlgoNameIdMatch(_curModule!.CavpCertSet.CavpItarAlgoList, "CavpCertSet->CavpItarAlgoList", fixData));

            foreach (var secFunImpl in _curModule.SecFunImplList)
            {
                // The listName labels only the messages. Entries from every implementation share
                // one label, so the messages do not say which implementation they came from.
                retList.AddRange(SecFunNameIdMatch(secFunImpl.SfTypeList, "SecFunImplList->SfTypeList", fixData));
                retList.AddRange(AlgoNameIdMatch(secFunImpl.AlgorithmList, "SecFunImpl->AlgorithmList", fixData));
                retList.AddRange(CertNameIdMatch(secFunImpl.AlgorithmList, "SecFunImpl->AlgorithmList", fixData));
            }

            foreach (var condSelfTest in _curModule.CondSelfTestList)
            {
                retList.AddRange(AlgoNameIdMatch(condSelfTest.Coverage, "CondSelfTest->Coverage", fixData));
                retList.AddRange(CertNameIdMatch(condSelfTest.Coverage, "CondSelfTest->Coverage", fixData));
            }


            return retList;
        }        
        
        /// <summary>
        /// A matched entry is reported only when res.updated is set; a clean match adds nothing. An
        /// unmatched entry is always reported and never changed, even when fixData is true.
        /// </summary>
        public List<string> AlgoNameIdMatch(IEnumerable<IAlgoIdName> aList, string listName, bool fixData)
        {
            var retList = new List<string>();
            foreach (var algo in aList)
            {
                var res = _algorithmsService.NameIdMatch(algo.GetAlgoId(), algo.GetAlgoName(),"ALGO");
                if (res.matched)
                {
                    if (res.updated)
                    {
                        if (fixData)
                        {
                            // The setter replaces both id and name. The message then reads the
                            // corrected name, while the report-only branch shows the old one.
                            algo.SetAlgoIdName(res.id, res.name);
                            retList.Add("Data Fixed - " + listName + ": " + algo.GetAlgoName() + " - "+res.msg);
                        }
                        else
                        {
                            retList.Add(listName + ": " + algo.GetAlgoName() + " - " + res.msg);
                        }
                    }
                }
                else
                {
                    retList.Add(listName + ": " + algo.GetAlgoName() + " - " + res.msg);
                }
            }

            return retList;
        }

        /// <summary>
        /// Applies the same reporting and fixing rules as AlgoNameIdMatch. Certificate pairs are
        /// resolved against the loaded module's CavpCertSet rather than the algorithms service.
        /// </summary>
        public List<string> CertNameIdMatch(IEnumerable<ICertIdName> aList, string listName, bool fixData)
        {
            var retList = new List<string>();
            foreach (var cert in aList)
            {
                // The outcome depends on the certificates loaded with the module, so a certificate
                // absent from that set is reported as unmatched.
                var res = _curModule!.CavpCertSet!.NameIdMatch(cert.GetCertId(), cert.GetCertName(), "CERT");
                if (res.matched)
                {
                    if (res.updated)
                    {
                        if (fixData)
                        {
                            cert.SetCertIdName(res.id, res.name);
                            retList.Add("Data Fixed - " + listName + ": " + cert.GetCertName() + " - " + res.msg);
                        }
                        else
                        {
                            retList.Add(listName + ": " + cert.GetCertName() + " - " + res.msg);
                        }
                    }
                }
                else
                {
                    retList.Add(listName + ": " + cert.GetCertName() + " - " + res.msg);
                }
            }

            return retList;
        }

        /// <summary>
        /// Applies the same reporting and fixing rules as AlgoNameIdMatch. Security function pairs
        /// are looked up in the algorithms service under the "SF" kind.
        /// </summary>
        public List<string> SecFunNameIdMatch(IEnumerable<ISecFunIdName> aList, string listName, bool fixData)
        {
            var retList = new List<string>();
            foreach (var secFun in aList)
            {
                var res = _algorithmsService.NameIdMatch(secFun.GetSecFunId(), secFun.GetSecFunName(),"SF");
                if (res.matched)
                {
                    if (res.updated)
                    {
                        if (fixData)
                        {
                            // A matched but updated pair is overwritten only when fixData is true.
                            // Without it, the pair is just reported.
                            secFun.SetSecFunIdName(res.id, res.name);
                            retList.Add("Data Fixed - " + listName + ": " + secFun.GetSecFunName() + " - " + res.msg);
                        }
                        else
                        {
                            retList.Add(listName + ": " + secFun.GetSecFunName() + " - " + res.msg);
                        }
                    }
                }
                else
                {
                    retList.Add(listName + ": " + secFun.GetSecFunName() + " - " + res.msg);
                }
            }

            return retList;
        }
    }
}
