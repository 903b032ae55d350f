/*
 * Produces the localized status text for a user's apartment link that is not yet approved. PENDING
 * maps to the not-approved application template and INVITED to the not-approved invite template,
 * each filled with the translated role name. Every other status, and any role outside OWNER,
 * HABITANT and TENANT, yields an empty string.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Helpers
{
    public class UserApartmentStatusHelper
    {
        public static string GetUserApartmentStatusText(RoleInApartment roleInApartment, ApartmentStatus status)
        {
            if (status == ApartmentStatus.PENDING)
            {
                return GetUserWaitingStatusText(roleInApartment);
            }

            if (status == ApartmentStatus.INVITED)
            {
                return GetUserInvitedStatusText(roleInApartment);
            }

            // APPROVED and any other status get no text here, unlike TenantSecondLineHelper, which
            // shows the role for approved users.
            return string.Empty;
        }

        private static string GetUserWaitingStatusText(RoleInApartment roleInApartment)
        {
            switch (roleInApartment)
            {
                case RoleInApartment.OWNER:
                    // Example: PENDING with OWNER formats NotApprovedApplicationString with the
                    // OwnerString translation as its only argument.
                    return string.Format(Translator.GetText("NotApprovedApplicationString"), Translator.GetText("OwnerString"));

                case RoleInApartment.HABITANT:
                    return string.Format(Translator.GetText("NotApprovedApplicationString"), Translator.GetText("HabitantString"));

                case RoleInApartment.TENANT:
                    return string.Format(Translator.GetText("NotApprovedApplicationString"), Translator.GetText("TenantString"));

                default:
                    return string.Empty;
            }
        }

        private static string GetUserInvitedStatusText(RoleInApartment roleInApartment)
        {
            switch (roleInApartment)
            {
                case RoleInApartment.OWNER:
                    // Same pattern with the invite template, so the two texts differ only in the
                    // template, never in how the role is chosen.
                    return string.Format(Translator.GetText("NotApprovedInviteString"), Translator.GetText("OwnerString"));

                case RoleInApartment.HABITANT:
                    return string.Format(Translator.GetText("NotApprovedInviteString"), Translator.GetText("HabitantString"));

                case RoleInApartment.TENANT:
                    return string.Format(Translator.GetText("NotApprovedInviteString"), Translator.GetText("TenantString"));

                default:
                    return string.Empty;
            }
        }
    }
}
