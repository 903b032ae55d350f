using VALBETRA.Core.Common.Models.Bridge;
using VALBETRA.Core.Common.ViewModelParameters;
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.ServiceProviders;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.ChatBus.Models.Loaders;
using VALBETRA.Core.Units.Associations.DTO.ExchangeRateAnnouncements;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.News;
using VALBETRA.Core.Units.Associations.Utils;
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
