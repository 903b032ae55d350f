/*
 * Keeps a static map, shared by all callers, from association id to the permissions that
 * association grants, limited to a fixed supported set. SetPermissions replaces the whole map at
 * once. PermissionEnabled and PermissionsPresent read the map, and both return false for a null or
 * empty id or for an id with no entry.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Units.Associations.Helpers
{
    public static class AssociationPermissionHelper
    {
        /// <summary>
        /// Starts empty, so every query returns false until SetPermissions has run.
        /// </summary>
        private static Dictionary<string, List<Permission>> _associationPermissions = new Dictionary<string, List<Permission>>();

        /// <summary>
        /// Whitelist applied in SetPermissions; any permission not listed here is dropped from each
        /// association's list, so PermissionEnabled reports false for it.
        /// </summary>
        private static readonly List<Permission> SupportedPermissions = new List<Permission>()
        {
            Permission.ASSOCIATION_GOVERNMENT_READ,
            Permission.USER_APARTMENT_READ,
            Permission.ASSOCIATION_HELP_DESK_READ,
            Permission.BILL_READ,
            Permission.ORG_DOCUMENT_READ,
            Permission.ORDER_READ,
            Permission.ORDER_MANAGER,
            Permission.MEETING_READ,
            Permission.MEETING_EDIT
        };

        public static void SetPermissions(Dictionary<string, List<Permission>> permissions)
        {
            // A null argument leaves the previously stored map in place instead of clearing it.
            if (permissions == null)
            {
                return;
            }
            
            // Built separately and assigned at the end, so readers never see a partly filled map.
            var preparedPermissions = new Dictionary<string, List<Permission>>();

            foreach (KeyValuePair<string, List<Permission>> permissionPair in permissions)
            {
                preparedPermissions.Add(permissionPair.Key, permissionPair.Value.Where(x => SupportedPermissions.Contains(x)).ToList());
            }

            _associationPermissions = preparedPermissions;
        }

        public static bool PermissionEnabled(string associationId, Permission permission)
        {
            if (string.IsNullOrEmpty(associationId))
            {
                return false;
            }

            if (!_associationPermissions.TryGetValue(associationId, out List<Permission> permissionList))
            {
                return false;
            }

            return permissionList.Contains(permission);
        }

        public static bool PermissionsPresent(string associationId)
        {
            if (string.IsNullOrEmpty(associationId))
            {
                return false;
            }

            if (!_associationPermissions.TryGetValue(associationId, out List<Permission> permissionList))
            {
                return false;
            }

            // True only if at least one supported permission survived filtering; an association
            // whose list held only unsupported values counts as having none.
            return permissionList.Any();
        }
    }
}
