using System.Collections.Generic;
using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    /// <summary>
    /// Allowed types vary by group, so the list has to be asked for per groupId.
    /// </summary>
    public interface IPublicationAllowedVotingTypeService
    {
        /// <summary>
        ///     Gets allowed to create voing types
        /// </summary>
        /// <returns>List of allowed voting types</returns>
        List<VotingType> GetAllowedVotingTypes(string groupId);
    }
}
