/*
 * Pairs a ServicePOCO with the string id of an apartment.
 */
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Tariff
{
    public class DetailedServiceInfoParameter
    {
        public ServicePOCO Service { get; set; }
        public string ApartmentId { get; set; }
    }
}
