/*
 * Turns either an association or a requested address into a display card. The constructor copies
 * the source, then in order fills the address text, works out whether the association is active,
 * and picks a cover image type. The later steps read flags set earlier, so the order matters.
 * SetDemoAssociation prepares an empty demo card on an object made with the parameterless
 * constructor. The three commands only publish messenger messages carrying the card.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using Extend;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class CardPOCO : MvxNotifyPropertyChanged
    {
        public CardPOCO()
        {
        }

        /// <summary>
        /// If both an association and an address are present, the address branch runs second and
        /// overrides AssociationType and CanDelete.
        /// </summary>
        public CardPOCO(Card card)
        {
            Association = card.Association;
            Address = card.Address;

            if (Association != null)
            {
                AssociationName = Association.Name;
                AssociationType = Association.Type;
                AssociationLogoLink = Association.LogoLink;
                AssociationCoverLink = Association.CoverLink;
                IsDemoAssociation = Association.Demo;

                // A demo association can be left but is not marked deletable.
                if (IsDemoAssociation)
                {
                    CanLeaveDemo = true;
                }
                else
                {
                    // A real association is deletable only when the user has at least one
                    // apartment in it. A null or empty list leaves CanDelete false.
                    CanDelete = !Association.Apartments.IsNullOrEmpty();
                }
            }

            if (Address != null)
            {
                // A requested address has no association type of its own, so it is treated as a
                // housing cooperative.
                AssociationType = AssociationsType.HOUSING_COOP;
                IsRequestedAddressCard = true;
                CanDelete = true;
            }

            // Order matters here. SetActiveAssociation and SetAssociationCoverType read
            // IsDemoAssociation, IsRequestedAddressCard and AssociationType, which are assigned
            // above.
            SetBuildings();
            SetActiveAssociation();
            SetAssociationCoverType();
        }

        public Association Association { get; set; }
        public RequestedAddress Address { get; set; }
        public bool IsActiveAssociation { get; set; }
        public bool IsRequestedAddressCard { get; set; }
        public bool IsDemoAssociation { get; set; }
        public bool IsEmptyDemoCard { get; set; }
        public bool CanDelete { get; set; }
        public bool CanHideDemo { get; set; }
        public bool CanLeaveDemo { get; set; }
        public bool SingleAddress { get; set; }
        public string AddressInfo { get; set; }
        public List<string> BuildingIds { get; set; }
        public string AssociationName { get; set; }
        public AssociationsType AssociationType { get; set; }
        public string AssociationLogoLink { get; set; }
        public string AssociationCoverLink { get; set; }
        public AssociationCoverType AssociationCoverType { get; set; }

        /// <summary>
        /// Meant for a card built with the parameterless constructor. It marks the card as the
        /// empty demo card and returns the same instance, so it can be chained onto new CardPOCO().
        /// </summary>
        public CardPOCO SetDemoAssociation(bool canHide)
        {
            IsEmptyDemoCard = true;
            CanHideDemo = canHide;
            SetActiveAssociation();
            SetAssociationCoverType();

            return this;
        }

        /// <summary>
        /// Priority runs from an explicit cover link, to the requested-address placeholder, to the
        /// demo cover, and finally to a placeholder by association type.
        /// </summary>
        public void SetAssociationCoverType()
        {
            if (!string.IsNullOrEmpty(AssociationCoverLink))
            {
                AssociationCoverType = AssociationCoverType.CoverLink;
                return;
            }

            if (IsRequestedAddressCard)
            {
                AssociationCoverType = AssociationCoverType.AddressPlaceholder;
                return;
            }

            if (IsDemoAssociation || IsEmptyDemoCard)
            {
                AssociationCoverType = AssociationCoverType.Demo;
                return;
            }

            switch (AssociationType)
            {
                // Association types without a placeholder keep the current value.
                default:
                    return;
                case AssociationsType.CONSTRUCTION:
                case AssociationsType.HOUSING_COOP:
                case AssociationsType.HOUSING_OFFICE:
                    AssociationCoverType = AssociationCoverType.HousingCoopPlaceholder;
                    break;
                case AssociationsType.PRIVATE_SECTOR_COOP:
                    AssociationCoverType = AssociationCoverType.PrivateSectorPlaceholder;
                    break;
                case AssociationsType.GARAGE_COOP:
                    AssociationCoverType = AssociationCoverType.GarageCoopPlaceholder;
                    break;
            }
        }

        /// <summary>
        /// Demo cards always count as active. Address cards, and cards with no association, never
        /// do.
        /// </summary>
        private void SetActiveAssociation()
        {
            if (IsDemoAssociation || IsEmptyDemoCard)
            {
                IsActiveAssociation = true;
                return;
            }

            if (Address != null || Association == null)
            {
                IsActiveAssociation = false;
                return;
            }

            var apartments = Association.Apartments;

            // With no apartment list, activity is decided by whether permissions are stored for
            // this association id.
            if (apartments == null)
            {
                IsActiveAssociation = AssociationPermissionHelper.PermissionsPresent(Association.Id);
                return;
            }

            // Otherwise the association is active when at least one of the user's apartments in it
            // is approved.
            if (apartments.Any(x => x.Status == ApartmentStatus.APPROVED))
            {
                IsActiveAssociation = true;
            }
            else
            {
                IsActiveAssociation = false;
            }
        }

        /// <summary>
        /// Fills AddressInfo and SingleAddress. Only the multi-building case, at the end, also
        /// fills BuildingIds, which stays null on every other path.
        /// </summary>
        private void SetBuildings()
        {
            if (Address != null)
            {
                AddressInfo = Address.Address;
                SingleAddress = true;
                return;
            }

            // Also covers a missing association. AddressInfo then becomes null through the
            // null-conditional access.
            if (Association?.Apartments == null)
            {
                SingleAddress = true;
                AddressInfo = Association?.Address;
                return;
            }

            if (IsDemoAssociation)
            {
                // The zero value of the type is grouped with housing associations, so a demo with
                // no set type gets the building placeholder text.
                if (Association.Type == AssociationsType.HOUSING_COOP
                    || Association.Type == AssociationsType.HOUSING_OFFICE
                    || Association.Type == 0)
                {
                    AddressInfo = Translator.GetText("Demo.BuildingPlaceholder");
                }
                else
                {
                    AddressInfo = Translator.GetText("Demo.AssociationPlaceholder");
                }

                SingleAddress = true;
                return;
            }

            if (Association.Type == AssociationsType.PRIVATE_SECTOR_COOP)
            {
                AddressInfo = Association.City;
                SingleAddress = true;
                return;
            }

            if (Association.Type == AssociationsType.GARAGE_COOP)
            {
                AddressInfo = Association.Address;
                SingleAddress = true;
                return;
            }

            // For example, apartments in buildings A, A and B give BuildingIds [A, B].
            // SingleAddress is then false and AddressInfo stays unset. An empty but non-null
            // apartment list gives a count of 0, so SingleAddress is also false.
            BuildingIds = Association.Apartments.Select(x => x.BuildingId).Distinct().ToList();
            SingleAddress = BuildingIds.Count == 1;

            if (!SingleAddress)
            {
                return;
            }

            // With exactly one building, its name is taken from the first apartment in that
            // building.
            AddressInfo = Association.Apartments.FirstOrDefault(x => x.BuildingId == BuildingIds.FirstOrDefault())
                ?.BuildingName;
        }

        private MvxCommand _associationInfoCommand;
        private MvxCommand _activateDemoCommand;
        private MvxCommand _deleteApartmentCommand;

        /// <summary>
        /// Each command is created on first access and publishes on every execution, with this card
        /// as sender. AssociationInfoMessage also carries the card as its payload.
        /// </summary>
        public MvxCommand AssociationInfoCommand =>
            _associationInfoCommand ?? (_associationInfoCommand = new MvxCommand(() => Mvx.IoCProvider
               .Resolve<IMvxMessenger>().Publish(new AssociationInfoMessage(this, this))));

        public MvxCommand ActivateDemoCommand =>
            _activateDemoCommand ?? (_activateDemoCommand = new MvxCommand(() => Mvx.IoCProvider
               .Resolve<IMvxMessenger>().Publish(new ActivateDemoMessage(this))));

        public MvxCommand DeleteApartmentCommand =>
            _deleteApartmentCommand ?? (_deleteApartmentCommand = new MvxCommand(() => Mvx.IoCProvider
               .Resolve<IMvxMessenger>().Publish(new RemoveFromAssociationMessage(this))));
    }
}
