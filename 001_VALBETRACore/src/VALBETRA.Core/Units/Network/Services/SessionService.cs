/*
 * Keeps the session token in memory and in settings, and turns the permissions it carries into a
 * per-association map for AssociationPermissionHelper. The constructor loads the stored token and
 * applies its permissions. Each assignment to TempToken persists the value and reapplies the
 * permissions. Each permission key is decoded into a list of Permission values, and every
 * association listed under that key shares that list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Microsoft.Extensions.Logging;

namespace VALBETRA.Core.Units.Network.Services
{
    internal class SessionService : ISessionService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IBaseEncodingService _baseEncodingService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        private JWToken _tempToken;

        public SessionService(
            ISettingsBaseService settingsBaseService,
            IBaseEncodingService baseEncodingService,
            IInternalNotificationHubService internalNotificationHubService)
        {
            _settingsBaseService = settingsBaseService;
            _baseEncodingService = baseEncodingService;
            _internalNotificationHubService = internalNotificationHubService;

            _tempToken = _settingsBaseService.Get<JWToken>(null, nameof(TempToken));

            SetPermissions();
        }

        public JWToken TempToken
        {
            get => _tempToken;
            set
            {
                _tempToken = value;

                _settingsBaseService.Set<JWToken>(value, nameof(TempToken));

                SetPermissions();
            }
        }

        public void Reset()
        {
            // Clearing the token alone would leave the old map in place, because SetPermissions
            // returns early on a null token, so an empty map is set explicitly.
            TempToken = null;

            AssociationPermissionHelper.SetPermissions(new Dictionary<string, List<Permission>>());
        }

        private void SetPermissions()
        {
            try
            {
                if (_tempToken?.Permissions is not { } permissions)
                    return;

                Dictionary<string, List<Permission>> currentPermissions = new();

                foreach ((string hashedPermissions, List<Common.Models.AssociationPermission> list) in permissions)
                {
                    // Empty keys and null lists are skipped, as are null associations and empty
                    // ids below.
                    if (string.IsNullOrEmpty(hashedPermissions) || list is null)
                        continue;

                    List<Permission> unhashedPermissions = DecodePermissionsString(hashedPermissions);

                    IEnumerable<Common.Models.AssociationPermission> permissionsMap = list.Where(association => !string.IsNullOrEmpty(association?.AssociationId));
                    // Dictionary.Add throws for an association listed under two keys. The catch
                    // then logs it, and the previous map stays with no refresh.
                    foreach (Common.Models.AssociationPermission association in permissionsMap)
                        currentPermissions.Add(association.AssociationId, unhashedPermissions);
                }

                AssociationPermissionHelper.SetPermissions(currentPermissions);

                // The apartment refresh runs only after a new map has been applied.
                _internalNotificationHubService.RefreshApartments();
            }
            catch (System.Exception ex)
            {
                // The logger is resolved from the MvvmCross container only when a failure occurs.
                Mvx.IoCProvider.Resolve<ILogger<SessionService>>().LogWarning(ex, nameof(SetPermissions));
            }
        }

        /// <summary>
        /// Each true bit in the BitArray built from the decoded key becomes the Permission equal to
        /// its index, so bits 0 and 2 give Permission 0 and Permission 2.
        /// </summary>
        private List<Permission> DecodePermissionsString(string hex)
        {
            return new BitArray(_baseEncodingService.EncodeHexToBase16(hex))
                .Cast<bool>()
                .Select((res, index) => new { res, index })
                .Where(x => x.res)
                .Select(x => (Permission)x.index)
                .ToList();
        }
    }
}
