/*
 * Three string values: a service name, a service id and an apartment id.
 */
namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Tariff
{
    public class CompanyRatingParameter
    {
        public string ServiceName { get; set; }
        public string ServiceId { get; set; }
        public string ApartmentId { get; set; }
    }
}
