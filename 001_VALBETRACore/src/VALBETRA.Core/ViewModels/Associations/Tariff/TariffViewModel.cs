/*
 * Shows the monthly tariff of one apartment as a list of ServicePOCO items. Prepare reads an
 * ApartmentParameter, keeps the apartment id only when that apartment is active, takes
 * IsPrivateSector from the association type and builds EmptyData for the tariff view.
 * FillItemsSourceTask, which both ReloadData and SyncData call, fetches the tariff and either sets
 * an empty state or passes the result to InitTariff to build the list. Selecting an item opens
 * DetailedServiceInfoViewModel. Prepare must run before any load, because loading reads
 * _apartmentId and EmptyData.
 */
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.TariffInformation;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Tariff;
using System.Collections.Generic;

namespace VALBETRA.Core.ViewModels.Associations.Tariff
{
    public class TariffViewModel : BaseListViewModel
    {
        private readonly IUserAddressService _userAddressService;
        private readonly ITariffApiService _tariffApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;

        public TariffViewModel(IUserAddressService userAddressService, ITariffApiService tariffApiService, 
            IAssociationEmptyInfoService associationEmptyInfoService) 
        {
            _userAddressService = userAddressService;
            _tariffApiService = tariffApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
        }

        public override string Title => GetText("TariffString");

        /// <summary>
        /// Set only for an active apartment. While it is null or empty, loading shows the empty
        /// list and never calls the API.
        /// </summary>
        private string _apartmentId;

        public string ApartmentTitle { get; set; }
        public string ApartmentSquare { get; set; }
        /// <summary>
        /// Copied into every ServicePOCO by InitTariff. It stays false when the association cannot
        /// be found locally.
        /// </summary>
        private bool IsPrivateSector { get; set; } = false;

        private double _tariffPricePerApartment;

        public double TariffPricePerApartment
        {
            get => _tariffPricePerApartment;
            set => SetProperty(ref _tariffPricePerApartment, value);
        }


        public List<ServicePOCO> ManagedItemsSource
        {
            get => (List<ServicePOCO>)ItemsSource;
            set => ItemsSource = value;
        }

        private bool _isLoaded;

        /// <summary>
        /// True only after a load that returned at least one service. Every failed or empty load
        /// sets it back to false.
        /// </summary>
        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            ApartmentParameter apartmentParameter = parameter.Deserialize<ApartmentParameter>();
            string apartmentId = apartmentParameter.ApartmentId;

            // For an inactive apartment, _apartmentId, ApartmentTitle and ApartmentSquare all stay
            // unset.
            if (apartmentParameter.IsActiveApartment)
            {
                _apartmentId = apartmentId;
                Apartment apartment = _userAddressService.GetApartment(_apartmentId);
                if (apartment != null)
                {
                    // The result is the TotalPerMonthHelperString text, a space, then the
                    // apartment's full name.
                    ApartmentTitle = $"{GetText("TotalPerMonthHelperString")} {apartment.FullName}";
                    ApartmentSquare = apartment.GetApartmentSquare(_userAddressService.GetApartmentAssociationType(_apartmentId));
                }
            }

            var association = _userAddressService.GetAssociation(apartmentParameter.AssociationId);
            if (association != null)
            {
                IsPrivateSector = association.Type == AssociationsType.PRIVATE_SECTOR_COOP;
            }

            // The empty info is looked up with the raw apartmentId, which is used even when the
            // apartment is inactive.
            EmptyData = new EmptyData(
                InternetEmptyViewType.Tariff,
                _associationEmptyInfoService.GetEmptyInfoByApartment(apartmentId, AssociationInfoType.Tariff)
            );
        }

        protected override async Task FillItemsSourceTask()
        {
            // Blocker is awaited before loading and released only after IsLoading is cleared at
            // the end, which keeps reload and sync runs from overlapping.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // With no apartment there is nothing to request. Only the empty state is set, and
                // IsLoaded and ItemsSource are left unchanged.
                if (string.IsNullOrEmpty(_apartmentId))
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                TryApiResult<Units.Associations.Models.TariffInformation.Tariff> response = await _tariffApiService.GetApartmentTariff(_apartmentId);
                if (!response.OperationSucceeded)
                {
                    IsLoaded = false;
                    ItemsSource?.Clear();

                    // Error mapping: "no_tariff" gives an empty list, the service-unavailable key
                    // gives ServiceUnavailable, and any other key, including null, gives
                    // NoInternetConnection.
                    if (response.ErrorKey == "no_tariff")
                        EmptyData.State = EmptyViewState.EmptyList;
                    else if (response.ErrorKey == AppSettings.ServiceUnavailableError)
                        EmptyData.State = EmptyViewState.ServiceUnavailable;
                    else
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    return;
                }

                var responseServices = response.Result?.Services;

                // A successful call whose result is null or has no services is handled the same
                // way as "no_tariff".
                if (responseServices == null || responseServices.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    IsLoaded = false;
                    ItemsSource?.Clear();
                    return;
                }

                EmptyData.State = EmptyViewState.None;
                IsLoaded = true;

                InitTariff(response.Result);
                
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task ReloadData() => await FillItemsSourceTask();

        protected override async Task SyncData() => await FillItemsSourceTask();

        private void InitTariff(Units.Associations.Models.TariffInformation.Tariff tariff)
        {
            TariffPricePerApartment = tariff.TariffPricePerApartment;

            // The association's name and logo come from the local address service rather than the
            // tariff response. If no association is found, each item receives a null name and
            // logo.
            Units.Associations.Models.UserAddresses.Association association = _userAddressService.GetAssociationByApartment(_apartmentId);
            
            ItemsSource = tariff.Services.Select(x => 
                new ServicePOCO(x, association?.Name, association?.LogoLink, IsPrivateSector)
                ).ToList();

        }

        protected override async Task SelectionChanged(object item)
        {
            // Selections that are not a ServicePOCO are ignored.
            if (item is not ServicePOCO service) return;

            // Sends the selected ServicePOCO together with the apartment id.
            // DetailedServiceInfoViewModel.Prepare copies these values into its own properties.
            await NavigationService.Navigate<DetailedServiceInfoViewModel, ViewModelParameter>(new ViewModelParameter(new DetailedServiceInfoParameter()
            {
                Service = service,
                ApartmentId = _apartmentId
            }));
        }
    }
}
