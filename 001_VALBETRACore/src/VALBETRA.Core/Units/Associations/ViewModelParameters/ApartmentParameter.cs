/*
 * Plain settable bag that names one apartment by its own id, its building id and its association
 * id. It also holds the association type and whether the apartment is the active one. It has no
 * logic and checks nothing, so any id may be null.
 */
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Authorization.Enums;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
   public class ApartmentParameter
    {
        public bool IsActiveApartment { get; set; }
        public string ApartmentId { get; set; }
        public string BuildingId { get; set; }
        public string AssociationId { get; set; }
        public AssociationsType AssociationsType { get; set; }
    }
}
