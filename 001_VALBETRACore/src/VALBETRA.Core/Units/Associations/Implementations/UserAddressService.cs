/*
 * Holds the user's address cards, persisted in settings under the key "UserAddresses", and answers
 * lookups of associations, apartments and buildings from that cache. SyncUserAddresses replaces
 * the cache from the API and then notifies listeners. Adding or removing a requested address calls
 * the API and then re-syncs. Every lookup goes through Associations, which is rebuilt from the
 * cards on each read, so lookups reflect the latest sync with no separate invalidation step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;

namespace VALBETRA.Core.Units.Associations.Implementations
{
    public class UserAddressService : IUserAddressService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IUserAddressApiService _userAddressApiService;

        private UserCards _userAddresses;

        public UserAddressService(
            IInternalNotificationHubService internalNotificationHubService,
            ISettingsBaseService settingsBaseService,
            IUserAddressApiService userAddressApiService)
        {
            _settingsBaseService = settingsBaseService;
            _internalNotificationHubService = internalNotificationHubService;
            _userAddressApiService = userAddressApiService;
            _userAddresses = _settingsBaseService.Get<UserCards>(key: "UserAddresses");
        }

        /// <summary>
        /// Assignment is private and writes through to settings, so outside callers change the
        /// cache only via SyncUserAddresses or LogOut.
        /// </summary>
        public UserCards UserAddresses
        {
            get => _userAddresses;
            private set
            {
                _userAddresses = value;
                _settingsBaseService.Set(value, "UserAddresses");
            }
        }

        public async Task<bool> SyncUserAddresses(bool reloadPublications = true)
        {
            var resultOperation = await _userAddressApiService.GetUserAddresses();
            if (!resultOperation.OperationSucceeded)
            {
                return false;
            }

            UserAddresses = resultOperation.Result;
            // Publications are reloaded only when requested, but RefreshApartments is raised after
            // every successful sync. A failed fetch leaves the cache and the listeners untouched.
            if (reloadPublications)
            {
                _internalNotificationHubService.ReloadPublications();
            }

            _internalNotificationHubService.RefreshApartments();
            return true;
        }

        public async Task<TryResult<string>> DeleteRequestedAddress(string id)
        {
            var operationResult = await _userAddressApiService.DeleteRequestedAddress(id);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // The sync's own outcome is not checked, so the delete is reported as succeeded even
            // if the refresh after it fails. The successful operation's ErrorKey is passed back as
            // the payload.
            await SyncUserAddresses();
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> AddRequestedAddress(string address, string buildingNumber = null, string apartmentNumber = null)
        {
            var operationResult = await _userAddressApiService.AddRequestedAddress(
                address,
                buildingNumber,
                apartmentNumber);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            await SyncUserAddresses();
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        /// <summary>
        /// Null when nothing is cached or the cards are null. Cards without an association are
        /// skipped, and a new list is built on every read.
        /// </summary>
        public List<Association> Associations => UserAddresses?.Cards?
            .Where(x => x.Association != null)
            .Select(x => x.Association)
            .ToList();

        public Association GetAssociation(string associationId)
        {
            return Associations?.FirstOrDefault(x => x.Id == associationId);
        }

        /// <summary>
        /// The first apartment with a matching id across all associations is returned; associations
        /// whose Apartments is null are skipped. Returns null when nothing matches or the cache is
        /// empty.
        /// </summary>
        public Apartment GetApartment(string apartmentId)
        {
            return Associations?
                .Where(x => x.Apartments != null)
                .SelectMany(x => x.Apartments)
                ?.FirstOrDefault(x => x.ApartmentId == apartmentId);
        }

        public bool IsActiveApartment(string apartmentId)
        {
            var apartment = GetApartment(apartmentId);
            // Also false for an unknown apartment, since a null status never equals APPROVED.
            return apartment?.Status == ApartmentStatus.APPROVED;
        }

        public AssociationsType GetApartmentAssociationType(string apartmentId)
        {
            var association = Associations?.FirstOrDefault(x => x.Apartments?.FirstOrDefault(a => a.ApartmentId == apartmentId) != null);
            // When no association holds the apartment, or the cache is empty, the type defaults to
            // HOUSING_COOP instead of signalling that nothing was found.
            return association == null ? AssociationsType.HOUSING_COOP : association.Type;
        }

        public Association GetAssociationByApartment(string apartmentId)
        {
            return Associations?.FirstOrDefault(x => x.Apartments?.FirstOrDefault(a => a.ApartmentId == apartmentId) != null);
        }

        public Association GetAssociationByBuilding(string buildingId)
        {
            return Associations?.FirstOrDefault(x => x.Apartments?.FirstOrDefault(a => a.BuildingId == buildingId) != null);
        }
        
        public Association GetAssociationByGroup(string groupId)
        {
            // An association with null GroupIds counts as not matching, so the lookup does not
            // throw.
            return Associations?.FirstOrDefault(x => x.GroupIds?.Contains(groupId) ?? false);
        }

        public List<Apartment> GetApartmentsByBuilding(string buildingId)
        {
            return Associations?
                .Where(x => x.Apartments != null)
                .SelectMany(x => x.Apartments)
                .Where(x => x.BuildingId == buildingId)
                .ToList();
        }

        public List<Apartment> GetApartmentsByAssociation(string associationId)
        {
            // Returns the association's own Apartments list, so callers share it with the cache.
            // Null if the association is not found.
            return Associations?.FirstOrDefault(x => x.Id == associationId)?.Apartments;
        }

        public string GetBuildingName(string buildingId)
        {
            // The name is read from the first apartment found in that building; null when no
            // apartment matches.
            var building = Associations?.Where(x => x.Apartments != null).SelectMany(x => x.Apartments)
                ?.FirstOrDefault(x => x.BuildingId == buildingId);
            return building?.BuildingName;
        }

        public void LogOut()
        {
            // Clears both the cache and the stored value, so every lookup returns null or its
            // default until the next sync.
            UserAddresses = null;
        }
    }
}
