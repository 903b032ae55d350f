/*
 * Looks up the voting types allowed in a group from the user's association for that group.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationAllowedVotingTypeService : IPublicationAllowedVotingTypeService
    {
        private readonly IUserAddressService _userAddressService;

        public PublicationAllowedVotingTypeService(IUserAddressService userAddressService)
        {
            _userAddressService = userAddressService;
        }

        /// <summary>
        /// Returns null, not an empty list, when the association is missing or its list is null or
        /// empty. Otherwise it returns the association's own list instance.
        /// </summary>
        public List<VotingType> GetAllowedVotingTypes(string groupId)
        {
            var association = _userAddressService.GetAssociationByGroup(groupId);

            return association?.AllowedVotingTypes == null || !association.AllowedVotingTypes.Any()
                ? null
                : association.AllowedVotingTypes;
        }
    }
}
