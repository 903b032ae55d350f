/*
 * Builds the list of entries for an association card's info menu, taking one of three paths. A
 * null card yields null. A requested-address card gets a fixed list. If the permission helper
 * reports permissions for the association and its apartments are null, missing or empty, the
 * manager list is built with each entry gated by its own permission. Otherwise the resident list
 * is built, with Finances and Meetings added only under conditions, a badge count on Tenants only,
 * and entries inactive for an empty demo card.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using Extend;

namespace VALBETRA.Core.Units.Associations.Factories
{
    public class AssociationMenuFactory
    {
        public static List<AssociationInfoNavigation> GetAssociationInfoNavigationItems(CardPOCO card)
        {
            if (card == null)
            {
                return null;
            }

            // Checked before the permission test, so a requested-address card gets the fixed list
            // even when permissions are present.
            if (card.IsRequestedAddressCard)
            {
                return GetRequestedAddressItems();
            }

            // The `!= false` test also passes when Association or Apartments is null, because the
            // null-conditional result is then null rather than false.
            if (AssociationPermissionHelper.PermissionsPresent(card.Association?.Id) &&
                card.Association?.Apartments?.IsNullOrEmpty() != false)
            {
                return GetManagerItems(card.Association);
            }

            // Order here is the display order, and later items are appended after these seven.
            var items = new List<AssociationInfoType>
            {
                AssociationInfoType.Tenants,
                AssociationInfoType.GoverningBody,
                AssociationInfoType.Neighborhood,
                AssociationInfoType.InfoDesk,
                AssociationInfoType.Tariff,
                AssociationInfoType.Counters,
                AssociationInfoType.UtilitiesOnline
            };
            
            // Finances shows for an inactive association, when Finance is true or Association is
            // null, or with BILL_READ. Short-circuiting means `card.Association.Id` is read only
            // after Association is known to be non-null.
            if (!card.IsActiveAssociation || (card.Association?.Finance ?? true) || AssociationPermissionHelper.PermissionEnabled(card.Association.Id, Permission.BILL_READ))
            {
                items.Add(AssociationInfoType.Finances);
            }
            
            // Documents and CustomerService are always added, after Finances whenever Finances is
            // present.
            items.Add(AssociationInfoType.Documents);
            items.Add(AssociationInfoType.CustomerService);

            if (card.Association?.MeetingEnabled == true)
            {
                items.Add(AssociationInfoType.Meetings);
            }

            return items.Select(infoType =>
            {
                // Only Tenants carries a badge; a null Association or RequestsCount gives 0, so a
                // RequestsCount of 3 gives Tenants 3 and every other entry 0.
                var badgeCount = infoType == AssociationInfoType.Tenants
                    ? card.Association?.RequestsCount ?? 0
                    : 0;

                return new AssociationInfoNavigation
                {
                    AssociationInfoNavigationType = infoType,
                    Active = !card.IsEmptyDemoCard,
                    BadgeCount = badgeCount
                };
            }).ToList();
        }
        
        /// <summary>
        /// Fixed list with no Tenants, Counters, UtilitiesOnline or Meetings; every entry is active
        /// and BadgeCount keeps its default.
        /// </summary>
        private static List<AssociationInfoNavigation> GetRequestedAddressItems()
        {
            var items = new List<AssociationInfoType>
            {
                AssociationInfoType.GoverningBody,
                AssociationInfoType.Neighborhood,
                AssociationInfoType.InfoDesk,
                AssociationInfoType.Tariff,
                AssociationInfoType.Finances,
                AssociationInfoType.Documents,
                AssociationInfoType.CustomerService
            };

            return items.Select(x => new AssociationInfoNavigation
            {
                AssociationInfoNavigationType = x,
                Active = true
            }).ToList();
        }

        /// <summary>
        /// Each entry needs its own permission and keeps the fixed order, so the result can be
        /// empty; Tenants, Tariff, Counters and UtilitiesOnline never appear here.
        /// </summary>
        private static List<AssociationInfoNavigation> GetManagerItems(Association association)
        {
            var items = new List<AssociationInfoType>();
            if (AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.ASSOCIATION_GOVERNMENT_READ))
            {
                items.Add(AssociationInfoType.GoverningBody);
            }

            if (AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.USER_APARTMENT_READ))
            {        
                items.Add(AssociationInfoType.Neighborhood);
            }

            if (AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.ASSOCIATION_HELP_DESK_READ))
            {        
                items.Add(AssociationInfoType.InfoDesk);
            }

            if (AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.BILL_READ))
            {
                items.Add(AssociationInfoType.Finances);
            }
            
            if (AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.ORG_DOCUMENT_READ))
            {
                items.Add(AssociationInfoType.Documents);
            }

            if (AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.ORDER_READ))
            {
                items.Add(AssociationInfoType.CustomerService);
            }

            // Meetings needs both the association flag and MEETING_READ.
            if (association.MeetingEnabled && AssociationPermissionHelper.PermissionEnabled(association.Id, Permission.MEETING_READ))
            {
                items.Add(AssociationInfoType.Meetings);
            }

            return items.Select(x => new AssociationInfoNavigation
            {
                AssociationInfoNavigationType = x,
                Active = true
            }).ToList();
        }
    }
}
