/*
 * Carries a list of searched associations on top of the address, building number and navigation
 * type it inherits.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.SearchAddress.Models;

namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class SelectAssociationViewModelParameter : AddRequestWithAddressViewModelParameter
    {
        public List<SearchedAssociation> Associations { get; set; }
    }
}
