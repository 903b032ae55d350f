/*
 * Pairs a whole Association object, rather than its ids, with a flag for whether it is the active
 * association. Nothing is validated.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Authorization.Enums;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
   public class AssociationParameter
    {
       public bool IsActiveAssociation { get; set; }
       public Association Association { get; set; }
    }
}
