/*
 * Shows the details of one tariff service. Prepare deserializes a DetailedServiceInfoParameter and
 * copies its apartment id and the fields of its ServicePOCO into this view model. Only Currency,
 * LogoFileUrl and CompanyName go through SetProperty and raise change notifications. The other
 * properties are plain auto-properties that Prepare sets once, so later assignments to them would
 * not reach a bound view.
 */
using VALBETRA.Core.Units.Associations.ViewModelParameters.Tariff;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Tariff
{
    public class DetailedServiceInfoViewModel : BaseViewModel
    {
        public override string Title => GetText("DetailedServiceInfoString");
        
        public string CompanyId { get; set; }
        public string ServiceId { get; set; }
        public string ApartmentId { get; set; }
        public string AssociationServiceDescription { get; set; }
        public string ServiceDescription { get; set; }
        public string ServiceName { get; set; }
        public double Price { get; set; }
        
        private string _currency;
        public string Currency
        {
            get => _currency;
            set => SetProperty(ref _currency, value);
        }
        
        private string _logoFileUrl;
        public string LogoFileUrl
        {
            get => _logoFileUrl;
            set => SetProperty(ref _logoFileUrl, value);
        }
        
        private string _companyName;
        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            DetailedServiceInfoParameter serviceParameter = parameter.Deserialize<DetailedServiceInfoParameter>();

            // The parameter must carry a Service, because it is dereferenced here without a null
            // check.
            Units.Associations.Models.POCO.ServicePOCO service = serviceParameter.Service;
            ApartmentId = serviceParameter.ApartmentId;
            CompanyId = service.CompanyId;
            ServiceId = service.ServiceId;
            AssociationServiceDescription = service.AssociationServiceDescription;
            ServiceDescription = service.ServiceDescription;
            ServiceName = service.ServiceName;
            Currency = service.Currency;
            LogoFileUrl = service.LogoFileUrl;
            CompanyName = service.CompanyName;
            Price = service.Price;
        }
    }
}
