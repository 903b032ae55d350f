/*
 * Presents one tenant of an apartment as a row in a ranged collection, with approve and reject
 * commands for applications. Init copies the tenant's data and works out whether the row is the
 * signed-in user's own profile, which shapes the display name. Equals and NeedUpdate let the
 * collection match incoming tenants to existing rows by application id and decide when a row must
 * be refreshed. Approve and reject only publish an ApproveTenantMessage carrying the application
 * id and a flag, so the decision itself is handled by a messenger subscriber.
 */
using System.Windows.Input;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class TenantPOCO : RangedCollectionPOCO<Tenant>
    {
        public TenantPOCO(Tenant tenant, bool canDelete)
        {
            Init(tenant);
            CanDelete = canDelete;
        }

        public TenantPOCO()
        {
        }

        /// <summary>
        /// Order matters here. Role is assigned before ApartmentStatus because the ApartmentStatus
        /// setter builds UserRoleString from Role. OwnProfile is computed before FullName because
        /// the name formatting takes it as input. Note that Id holds the application id, not the
        /// user id.
        /// </summary>
        public sealed override void Init(Tenant tenant)
        {
            Id = tenant.ApplicationId;
            UserId = tenant.UserId;
            ApplicationId = tenant.ApplicationId;
            LastName = tenant.LastName;
            FirstName = tenant.FirstName;
            Role = tenant.RoleInApartment;
            PhotoUrl = tenant.AvatarLink;
            UserStatus = tenant.UserStatus;
            ApartmentStatus = tenant.ApartmentStatus;
            Tenant = tenant;

            // If no profile is loaded, the null-conditional yields null, so OwnProfile is false
            // for any tenant with a non-null UserId.
            OwnProfile = tenant.UserId == Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id;
            FullName = tenant.GetTenantFullName(OwnProfile);
        }

        private void SetTenantStatus()
        {
            // Reads only Role. It runs from the ApartmentStatus setter on every assignment, even
            // when the status is unchanged.
            UserRoleString = TenantSecondLineHelper.GetTenantSecondLineForApprovedUser(Role);
        }

        public bool CanDelete { get; set; }

        public Tenant Tenant { get; set; }

        public bool OwnProfile { get; set; }

        public string FullName { get; set; }

        private string _userRoleString;
        public string UserRoleString
        {
            get => _userRoleString;
            set => SetProperty(ref _userRoleString, value);
        }

        public override string Id { get; set; }
        public string ApplicationId { get; set; }
        public string UserId { get; set; }

        private RegistrationStatus _userStatus;
        public RegistrationStatus UserStatus
        {
            get => _userStatus;
            set => SetProperty(ref _userStatus, value);
        }

        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        private string _firstName;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        private string _photoUrl;
        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        private RoleInApartment _role;
        public RoleInApartment Role
        {
            get => _role;
            set => SetProperty(ref _role, value);
        }

        private ApartmentStatus _apartmentStatus;
        public ApartmentStatus ApartmentStatus
        {
            get => _apartmentStatus;
            set
            {
                SetProperty(ref _apartmentStatus, value);
                SetTenantStatus();
            }
        }

        private bool _viewApplication;
        public bool ViewApplication
        {
            get => _viewApplication;
            set => SetProperty(ref _viewApplication, value);
        }

        /// <summary>
        /// Returns true only when viewing is allowed and the apartment status is NotRegistered. For
        /// example, allowed but registered gives false.
        /// </summary>
        public void SetCanViewApplication(bool canViewApplication)
        {
            if (canViewApplication && ApartmentStatus == ApartmentStatus.NotRegistered)
            {
                ViewApplication = true;
                return;
            }

            ViewApplication = false;
        }


        /// <summary>
        /// Compares against ApplicationId, which is the value Init stored in Id.
        /// </summary>
        public override bool Equals(Tenant tenant)
        {
            return Id == tenant.ApplicationId;
        }

        /// <summary>
        /// A row needs refreshing when the formatted full name or the role differs. Other fields,
        /// such as the photo or statuses, are not compared.
        /// </summary>
        public override bool NeedUpdate(Tenant tenant)
        {
            return tenant.GetTenantFullName(OwnProfile) != this.FullName || tenant.RoleInApartment != this.Role;
        }

        private MvxCommand _approveCommand;
        public virtual ICommand ApproveCommand
        {
            get
            {
                return _approveCommand ??
                       (_approveCommand = new MvxCommand(() =>
                       {
                           // Publishes true for approve. RejectCommand publishes the same message
                           // type with false.
                           Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ApproveTenantMessage(this, ApplicationId, true));
                       }));
            }
        }

        private MvxCommand _rejectCommand;
        public virtual ICommand RejectCommand
        {
            get
            {
                return _rejectCommand ??
                       (_rejectCommand = new MvxCommand(() =>
                       {
                           Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ApproveTenantMessage(this, ApplicationId, false));
                       }));
            }
        }

        /// <summary>
        /// Reads from Tenant, so Init must run first; the parameterless constructor leaves Tenant
        /// null.
        /// </summary>
        public UserProfileViewModelParameter ToUserProfileViewModelParameter() => new UserProfileViewModelParameter
        {
            Id = Tenant.UserId,
            AvatarLink = Tenant.AvatarLink,
            FirstName = Tenant.FirstName,
            LastName = Tenant.LastName
        };
    }
}
