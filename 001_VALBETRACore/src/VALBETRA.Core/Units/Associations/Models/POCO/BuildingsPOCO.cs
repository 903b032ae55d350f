/*
 * Builds one card per building, or per association when there is no building, from UserApartment
 * records. A second constructor makes a demo placeholder card instead. Init copies the record's
 * fields, marks the card active only for an approved apartment, and then chooses a cover type from
 * the copied values. NeedUpdate and Equals let the base range-collection logic decide whether an
 * incoming record matches an existing card and whether it changed.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Apartments;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class BuildingsPOCO : RangedCollectionPOCO<UserApartment>
    {
        public override string Id { get; set; }
        public AssociationsType AssociationType { get; set; }
        public string AssociationName { get; set; }
        public string AssociationLogoLink { get; set; }
        public string AssociationCoverLink { get; set; }
        public string AssociationId { get; set; }
        public string BuildingId { get; set; }
        public string CityName { get; set; }
        public CityType CityType { get; set; }
        public string StreetName { get; set; }
        public StreetType StreetType { get; set; }
        /// <summary>
        /// Computed on every read through a virtual method, so derived classes can change the
        /// address format.
        /// </summary>
        public string ApartmentAddress => GetFullApartmentAddress();
        public string BuildingNumber { get; set; }
        public string UserApartmentId { get; set; }
        /// <summary>
        /// The source record kept by Init, which the address methods use to format the address.
        /// </summary>
        protected UserApartment UserApartment { get; set; }
        public int UnhandledDataCount { get; set; }
        public bool FinanceEnabled { get; set; }
        public bool IsDemo { get; set; }
        public AssociationCoverType AssociationCoverType { get; set; }
        private bool _active;
        public bool Active
        {
            get => _active;
            set => SetProperty(ref _active, value);
        }

        private bool _canDelete;

        public bool CanDelete
        {
            get => _canDelete;
            set => SetProperty(ref _canDelete, value);
        }

        /// <summary>
        /// Used before Init, which fills the object.
        /// </summary>
        public BuildingsPOCO()
        {
        }

        /// <summary>
        /// Builds a demo card with no source record. AssociationCoverLink is unset, so
        /// SetAssociationCoverType picks the demo cover.
        /// </summary>
        public BuildingsPOCO(bool canDelete)
        {
            IsDemo = true;
            FinanceEnabled = true;
            Active = false;
            CanDelete = canDelete;
            SetAssociationCoverType();
        }

        public override void Init(UserApartment userApartment)
        {
            // Cards are keyed by building where one exists and by association otherwise. Equals
            // applies the same fallback so that keys line up.
            Id = userApartment.BuildingId ?? userApartment.AssociationId;
            AssociationType = userApartment.AssociationType;
            AssociationName = userApartment.AssociationName;
            AssociationLogoLink = userApartment.AssociationLogoLink;
            AssociationId = userApartment.AssociationId;
            BuildingId = userApartment.BuildingId;
            CityName = userApartment.CityName;
            CityType = userApartment.CityType;
            StreetName = userApartment.StreetName;
            StreetType = userApartment.StreetType;
            BuildingNumber = userApartment.BuildingNumber;
            UserApartmentId = userApartment.UserApartmentId;
            UserApartment = userApartment;
            FinanceEnabled = userApartment.FinanceEnabled;
            AssociationCoverLink = userApartment.AssociationCoverLink;
            // Only an approved apartment makes the card active. Invited, rejected or unset
            // statuses leave it inactive.
            Active = userApartment.Status == ApartmentStatus.APPROVED;
            IsDemo = userApartment.DemoAssociation;
            // Every card built from a real record can be deleted. Only the demo constructor takes
            // this value from its caller.
            CanDelete = true;
            // Must run last, since it reads AssociationCoverLink, IsDemo and AssociationType, all
            // assigned above.
            SetAssociationCoverType();
        }

        /// <summary>
        /// Picks a cover in priority order: an explicit cover link, then demo, then a placeholder
        /// by association type. Types not listed leave the current value unchanged, which is the
        /// enum default on a new object.
        /// </summary>
        private void SetAssociationCoverType()
        {
            if (!string.IsNullOrEmpty(AssociationCoverLink))
            {
                AssociationCoverType = AssociationCoverType.CoverLink;
                return;
            }

            if (IsDemo)
            {
                AssociationCoverType = AssociationCoverType.Demo;
                return;
            }

            if (AssociationType == AssociationsType.HOUSING_COOP
                || AssociationType == AssociationsType.HOUSING_OFFICE)
            {
                AssociationCoverType = AssociationCoverType.HousingCoopPlaceholder;
                return;
            }

            if (AssociationType == AssociationsType.PRIVATE_SECTOR_COOP)
            {
                AssociationCoverType = AssociationCoverType.PrivateSectorPlaceholder;
            }
        }

        /// <summary>
        /// True when any of the seven compared fields differs. Status, and so Active, is not among
        /// them.
        /// </summary>
        public override bool NeedUpdate(UserApartment other)
        {
            return !string.Equals(BuildingId, other.BuildingId)
                   || !string.Equals(AssociationId, other.AssociationId)
                   || AssociationType != other.AssociationType
                   || !string.Equals(AssociationName, other.AssociationName)
                   || FinanceEnabled != other.FinanceEnabled
                   || !string.Equals(AssociationLogoLink, other.AssociationLogoLink)
                   || !string.Equals(AssociationCoverLink, other.AssociationCoverLink);
        }

        /// <summary>
        /// Compares against the incoming record's key, computed with the same
        /// building-then-association fallback as Id.
        /// </summary>
        public override bool Equals(UserApartment other)
        {
            return Id == (other.BuildingId ?? other.AssociationId);
        }

        /// <summary>
        /// Assumes Init has stored UserApartment.
        /// </summary>
        protected virtual string GetFullApartmentAddress()
        {
            return UserApartment.GetFullApartmentTitleWithoutApartment();
        }
    }
}
