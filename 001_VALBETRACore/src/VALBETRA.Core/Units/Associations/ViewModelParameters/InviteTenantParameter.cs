/*
 * Public fields giving an apartment id, a phone number and a RoleInApartment value.
 */
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
    public class InviteTenantParameter
    {
        public string ApartmentId;
        public string PhoneNumber;
        public RoleInApartment RoleInApartment;
    }
}
