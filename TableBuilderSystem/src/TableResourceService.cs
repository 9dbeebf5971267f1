using System;
using System.Collections.Generic;
using CmvpResources.Services;

namespace TableBuilderSystem
{
    /// <summary>
    /// Keeps the resource services and gives TableBuilder the lookups its tables use.
    /// </summary>
    public class TableResourceService
    {
        // Data Members====================================================================

        private readonly IsoSectionService _isoSectionService;
        private readonly SupplementalItemService _supplementalItemService;
        private readonly AlgorithmsService _algorithmsService;
        private readonly PublicationsService _publicationsService;

        // Constructors====================================================================

        public TableResourceService(IsoSectionService isoSectionService, SupplementalItemService supplementalItemService,
            AlgorithmsService algorithmsService, PublicationsService publicationsService)
        {
            _isoSectionService = isoSectionService;
            _supplementalItemService = supplementalItemService;
            _algorithmsService = algorithmsService;
            _publicationsService = publicationsService;
        }

        /// <summary>
        /// For example, section 2 gives "2-Cryptographic Module Specification"; an unknown section
        /// gives "".
        /// </summary>
        public string GetSectionNumName(int sectionId)
        {
            return _isoSectionService.GetSectionNumNameFromSectionId(sectionId);
        }

        /// <summary>
        /// The publication of the algorithm's first security function mapping, or "" when it has none.
        /// </summary>
        public string GetPublicationName(int algoId)
        {
            return _publicationsService.GetPubNameFromPubId(_algorithmsService.GetPubIdFromAlgoId(algoId));
        }

        public string GetSuppQuestion(int suppId)
        {
            return _supplementalItemService.GetQuestionFromId(suppId);
        }
    }
}
