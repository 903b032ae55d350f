/*
 * Holds an association id, typed as System.String, and one InfoDeskItem.
 */
using System;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
   public class InfoDeskParameter
    {
        public String AssociationId { get; set; }
        public InfoDeskItem InfoDeskItem { get; set; }
    }
}
