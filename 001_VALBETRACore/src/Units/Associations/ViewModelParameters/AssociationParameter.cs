using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Bridge;
using VALBETRA.Core.Common.ViewModelParameters;
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.ServiceProviders;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.ChatBus.Models.Loaders;
using VALBETRA.Core.Units.Associations.DTO.Apartments;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.News;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.Utils;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Managers;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
   public class AssociationParameter
    {
       public bool IsActiveAssociation { get; set; }
       public Association Association { get; set; }
    }
}
