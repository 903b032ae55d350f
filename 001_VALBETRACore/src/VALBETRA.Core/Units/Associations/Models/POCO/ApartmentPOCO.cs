/*
 * Holds one of the user's apartments for display, filled from a UserApartment record, and extends
 * the building-level model with apartment fields. The apartment's status drives two derived
 * values: a status text, rebuilt whenever Status is assigned, and a count of items still needing
 * the user's attention, set in Init. Approving or rejecting an invitation does not change anything
 * here. Both commands only publish a messenger message naming this apartment, and a subscriber
 * elsewhere acts on it.
 */
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Associations.Models.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class ApartmentPOCO : BuildingsPOCO
    {
        public override string Id { get; set; }
        public string ApartmentId { get; set; }
        public string ApartmentNumber { get; set; }
        public string StatusText { get; set; }
        public RoleInApartment RoleInApartment { get; set; }
        /// <summary>
        /// Backing field for Status, so the setter can raise change notification and also refresh
        /// StatusText.
        /// </summary>
        private ApartmentStatus _apartmentStatus;

        public ApartmentStatus Status
        {
            get => _apartmentStatus;
            set
            {
                SetProperty(ref _apartmentStatus, value);
                // StatusText depends on both role and status but is only rebuilt here. Any code
                // setting RoleInApartment must set Status afterwards, or the text reflects the old
                // role.
                StatusText = UserApartmentStatusHelper.GetUserApartmentStatusText(RoleInApartment, Status);
            }
        }
        public ApartmentType ApartmentType { get; set; }
        private MvxCommand _approveInviteCommand;
        private MvxCommand _rejectInviteCommand;

        /// <summary>
        /// Replaces the base Init rather than extending it. Fields that only the base fills, such
        /// as Active, FinanceEnabled and the cover type, are not touched here.
        /// </summary>
        public override void Init(UserApartment userApartment)
        {
            Id = userApartment.UserApartmentId;
            ApartmentId = userApartment.ApartmentId;
            ApartmentNumber = userApartment.ApartmentNumber;
            // RoleInApartment must be assigned before Status, because the Status setter reads it
            // to build StatusText.
            RoleInApartment = userApartment.RoleInApartment;
            Status = userApartment.Status;
            AssociationType = userApartment.AssociationType;
            AssociationName = userApartment.AssociationName;
            ApartmentType = userApartment.ApartmentType;
            AssociationId = userApartment.AssociationId;
            BuildingId = userApartment.BuildingId;
            CityName = userApartment.CityName;
            CityType = userApartment.CityType;
            StreetName = userApartment.StreetName;
            StreetType = userApartment.StreetType;
            BuildingNumber = userApartment.BuildingNumber;
            UserApartment = userApartment;

            // An invitation, or a status left at the enum's zero value, counts as one pending item
            // for the user.
            if (Status == ApartmentStatus.INVITED || Status == 0)
            {
                UnhandledDataCount = 1;
                return;
            }
            
            // For an approved apartment, the count is the other requests waiting on the user. For
            // example, 2 awaiting approval plus 3 invited gives 5.
            if (Status == ApartmentStatus.APPROVED)
            {
                UnhandledDataCount = userApartment.WaitingForApprovalRequestsCount + userApartment.InvitedRequestsCount;
                return;
            }

            // Any other status has nothing pending.
            UnhandledDataCount = 0;
        }

        /// <summary>
        /// Returns true when any compared field differs from the incoming record. Fields outside
        /// this list, such as the address parts, never trigger an update.
        /// </summary>
        public override bool NeedUpdate(UserApartment other)
        {
            return !(RoleInApartment == other.RoleInApartment
                   && string.Equals(ApartmentId, other.ApartmentId)
                   && string.Equals(ApartmentNumber, other.ApartmentNumber)
                   && Status == other.Status
                   && AssociationType == other.AssociationType
                   && string.Equals(AssociationName, other.AssociationName)
                   && string.Equals(AssociationLogoLink, other.AssociationLogoLink));
        }

        /// <summary>
        /// Matches on the user-apartment id, not on the building or association id the base class
        /// uses.
        /// </summary>
        public override bool Equals(UserApartment other)
        {
            return Id == other.UserApartmentId;
        }
        
        /// <summary>
        /// Includes the city and the apartment. The base version drops the apartment, and both read
        /// UserApartment, so Init must run before ApartmentAddress is read.
        /// </summary>
        protected override string GetFullApartmentAddress()
        {
            return UserApartment.GetFullApartmentTitleWithCity();
        }

        /// <summary>
        /// Created once on first access. Each execution resolves the messenger again and publishes
        /// an ApproveInviteMessage with this object as sender, the Id, and true.
        /// </summary>
        public ICommand ApproveInviteCommand =>
            _approveInviteCommand ?? (_approveInviteCommand = new MvxCommand(() => Mvx.IoCProvider
                .Resolve<IMvxMessenger>().Publish(new ApproveInviteMessage(this, Id,
                    true))));

        /// <summary>
        /// Same message type as ApproveInviteCommand, but the flag is false so subscribers treat it
        /// as a rejection.
        /// </summary>
        public ICommand RejectInviteCommand =>
            _rejectInviteCommand ?? (_rejectInviteCommand = new MvxCommand(() => Mvx.IoCProvider
                .Resolve<IMvxMessenger>().Publish(new ApproveInviteMessage(this, Id,
                    false))));
    }
}
