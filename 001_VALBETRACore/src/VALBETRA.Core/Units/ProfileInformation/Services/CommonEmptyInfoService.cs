/*
 * Looks up the empty-state information for a view type in the Empties map of the cached profile,
 * keyed by the enum member's name.
 */
using System;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;

namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class CommonEmptyInfoService : ICommonEmptyInfoService
    {
        private readonly IProfileService _profileService;

        public CommonEmptyInfoService(IProfileService profileService) => _profileService = profileService;
        public EmptyInfo GetEmptyInfo(InternetEmptyViewType emptyViewType)
        {
            // A missing profile or a missing map returns default instead of throwing.
            if (_profileService.Profile?.Empties == null)
            {
                return default;
            }

            // The key is the member name as text, so member X is looked up as "X". A key that is
            // not in the map also returns default.
            if (!_profileService.Profile.Empties
                .TryGetValue(Enum.GetName(typeof(InternetEmptyViewType), emptyViewType), out EmptyInfo emptyInfo))
            {
                return default;
            }

            return emptyInfo;
        }
    }
}
