/*
 * Public fields describing a property object. They hold the navigation type, the association type
 * and name, and an address split into region, city, street and house, apartment and garage
 * numbers, plus a Status autocomplete entry.
 */
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
   public class PropertyObjectParameter
    {
        public AddPropertyNavigationType AddPropertyNavigationType;

        public AssociationsType AssociationsType;
        public string AssociationName;
        public string Region;
        public string City;
        public string Street;
        /// <summary>
        /// Every number is held as a string, so a value such as a house number with a letter suffix
        /// keeps its exact text. Nothing here parses or checks it.
        /// </summary>
        public string HouseNumber;
        public string ApartmentNumber;
        public string GarageNumber;
        public AutocompletePOCO Status;
    }
}
