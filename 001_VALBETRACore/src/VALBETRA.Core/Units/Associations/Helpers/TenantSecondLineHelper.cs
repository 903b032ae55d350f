/*
 * Builds the localized second line shown for a tenant from three inputs: registration status,
 * apartment status and role in the apartment. GetTenantSecondLine picks one of four per-state
 * helpers. Each helper maps the role to a translated role name, either on its own or inserted into
 * a state-specific template. Any state or role that matches no case yields an empty string.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.Enums;

namespace VALBETRA.Core.Units.Associations.Helpers
{
    public class TenantSecondLineHelper
    {
        public static string GetTenantSecondLine(RegistrationStatus registrationStatus, RoleInApartment roleInApartment, ApartmentStatus apartmentStatus)
        {
            // Checked first, so a user still in registration gets the not-registered invite text
            // whatever the apartment status. For example, REGISTRATION with APPROVED and OWNER
            // yields WaitingForApprovalInviteNotRegisteredString filled with the OwnerString
            // translation.
            if (registrationStatus == RegistrationStatus.REGISTRATION)
            {
                return GetTenantSecondLineForUnregisteredUser(roleInApartment);
            }

            if (apartmentStatus == ApartmentStatus.APPROVED)
            {
                return GetTenantSecondLineForApprovedUser(roleInApartment);
            }

            if (apartmentStatus == ApartmentStatus.INVITED)
            {
                return GetTenantSecondLineForInvitedUser(roleInApartment);
            }

            if (apartmentStatus == ApartmentStatus.PENDING)
            {
                return GetTenantSecondLineForWaitedUser(roleInApartment);
            }

            // Apartment statuses other than APPROVED, INVITED and PENDING produce no second line.
            return string.Empty;
        }

        private static string GetTenantSecondLineForUnregisteredUser(RoleInApartment roleInApartment)
        {
            switch (roleInApartment)
            {
                case RoleInApartment.OWNER:
                    // The role name is translated separately and passed as the single format
                    // argument, so the template decides where the role name appears.
                    return string.Format(Translator.GetText("WaitingForApprovalInviteNotRegisteredString"), Translator.GetText("OwnerString"));

                case RoleInApartment.HABITANT:
                    return string.Format(Translator.GetText("WaitingForApprovalInviteNotRegisteredString"), Translator.GetText("HabitantString"));

                case RoleInApartment.TENANT:
                    return string.Format(Translator.GetText("WaitingForApprovalInviteNotRegisteredString"), Translator.GetText("TenantString"));

                // Roles outside OWNER, HABITANT and TENANT yield an empty line; every helper here
                // has the same fallback.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Public, unlike its siblings. An approved user sees only the bare translated role name,
        /// with no waiting template around it.
        /// </summary>
        public static string GetTenantSecondLineForApprovedUser(RoleInApartment roleInApartment)
        {
            switch (roleInApartment)
            {
                case RoleInApartment.OWNER:
                    return Translator.GetText("OwnerString");

                case RoleInApartment.HABITANT:
                    return Translator.GetText("HabitantString");

                case RoleInApartment.TENANT:
                    return Translator.GetText("TenantString");

                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Invited users get WaitingForApprovalInviteString, which is a different template from the
        /// one used for users still in REGISTRATION.
        /// </summary>
        private static string GetTenantSecondLineForInvitedUser(RoleInApartment roleInApartment)
        {
            switch (roleInApartment)
            {
                case RoleInApartment.OWNER:
                    return string.Format(Translator.GetText("WaitingForApprovalInviteString"), Translator.GetText("OwnerString"));

                case RoleInApartment.HABITANT:
                    return string.Format(Translator.GetText("WaitingForApprovalInviteString"), Translator.GetText("HabitantString"));

                case RoleInApartment.TENANT:
                    return string.Format(Translator.GetText("WaitingForApprovalInviteString"), Translator.GetText("TenantString"));

                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// PENDING apartment status uses the request template, and the role name is again the only
        /// format argument.
        /// </summary>
        private static string GetTenantSecondLineForWaitedUser(RoleInApartment roleInApartment)
        {
            switch (roleInApartment)
            {
                case RoleInApartment.OWNER:
                    return string.Format(Translator.GetText("WaitingForApprovalRequestString"), Translator.GetText("OwnerString"));

                case RoleInApartment.HABITANT:
                    return string.Format(Translator.GetText("WaitingForApprovalRequestString"), Translator.GetText("HabitantString"));

                case RoleInApartment.TENANT:
                    return string.Format(Translator.GetText("WaitingForApprovalRequestString"), Translator.GetText("TenantString"));

                default:
                    return string.Empty;
            }
        }
    }
}
