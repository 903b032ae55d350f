/*
 * Builds a bindable display model for one service that an association offers. The constructor
 * copies the service's text, id and price. It chooses which company name and logo to show, and it
 * turns the service's billing unit into a localized price-suffix string stored in Currency. Most
 * properties raise change notifications through SetProperty, so a bound view refreshes if they are
 * set later. CompanyId is a plain property and does not notify.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.TariffInformation;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class ServicePOCO : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Leaves every property at its default: strings are null and Price is 0.
        /// </summary>
        public ServicePOCO()
        {
        }

        /// <summary>
        /// associationName and associationLogo are used only when the service has no company of its
        /// own. isPrivateSector affects only the PER_SIZE and PER_LIVING_SIZE suffix texts.
        /// </summary>
        public ServicePOCO(Service service, string associationName, string associationLogo, bool isPrivateSector)
        {
            AssociationServiceDescription = service.Description;
            ServiceDescription = service.ServiceDescription;
            ServiceId = service.ServiceId;
            ServiceName = service.ServiceName;

            // A null or empty CompanyName means the association itself provides the service, so
            // the association's name and logo stand in. Otherwise the company's own logo link and
            // name are used. In both cases the logo is resolved to a middle-size image URI through
            // GetImagesUri.
            if (string.IsNullOrEmpty(service.CompanyName))
            {
                LogoFileUrl = associationLogo.GetImagesUri(PhotoSize.Middle);
                CompanyName = associationName;
            }
            else
            {
                LogoFileUrl = service.CompanyLogoLink.GetImagesUri(PhotoSize.Middle);
                CompanyName = service.CompanyName;
            }

            Price = service.Price;
            CompanyId = service.CompanyId;

            // Each unit maps to one translation key. A unit not listed here leaves Currency null,
            // so no suffix is shown. For example, PER_SIZE with isPrivateSector true reads
            // MoneyPerSizePrivateSectorString, and with false it reads MoneyPerSizeString.
            switch (service.ServiceUnit)
            {
                case ServiceUnit.PER_SQUARE:
                    Currency = Translator.GetText("MoneyPerSquareString");
                    break;
                case ServiceUnit.PER_MONTH:
                    Currency = Translator.GetText("MoneyPerMonthString");
                    break;
                case ServiceUnit.PER_LIVING:
                    Currency = Translator.GetText("MoneyPerLivingString");
                    break;
                case ServiceUnit.PER_REGISTERED:
                    Currency = Translator.GetText("MoneyPerRegisteredString");
                    break;
                case ServiceUnit.PER_SIZE:
                    if (isPrivateSector)
                    {
                        Currency = Translator.GetText("MoneyPerSizePrivateSectorString");
                    }
                    else
                    {
                        Currency = Translator.GetText("MoneyPerSizeString");
                    }

                    break;
                case ServiceUnit.PER_LIVING_SIZE:
                    if (isPrivateSector)
                    {
                        Currency = Translator.GetText("MoneyPerLivingSizePrivateSectorString");
                    }
                    else
                    {
                        Currency = Translator.GetText("MoneyPerLivingSizeString");
                    }

                    break;
                case ServiceUnit.PER_HEATING_SIZE:
                    Currency = Translator.GetText("MoneyPerHeatingSizeString");
                    break;
                case ServiceUnit.PER_APARTMENT:
                    Currency = Translator.GetText("MoneyPerApartmentString");
                    break;
            }
        }

        /// <summary>
        /// An auto-property with no SetProperty call, so changing it after binding raises no
        /// PropertyChanged.
        /// </summary>
        public string CompanyId { get; set; }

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

        private string _associationServiceDescription;
        public string AssociationServiceDescription
        {
            get => _associationServiceDescription;
            set => SetProperty(ref _associationServiceDescription, value);
        }

        private double _price;
        public double Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        private string _serviceDescription;
        public string ServiceDescription
        {
            get => _serviceDescription;
            set => SetProperty(ref _serviceDescription, value);
        }

        private string _serviceId;
        public string ServiceId
        {
            get => _serviceId;
            set => SetProperty(ref _serviceId, value);
        }

        private string _serviceName;
        public string ServiceName
        {
            get => _serviceName;
            set => SetProperty(ref _serviceName, value);
        }
    }
}
