/*
 * Form for adding or editing a user's vehicle: type (car or motorcycle), brand, model, color and
 * registration number. Prepare reads a TransportParameter holding the operation type and, for an
 * edit, the existing vehicle, whose values Initialize copies into the form. Brand, model and color
 * are chosen on a separate autocomplete screen whose result is routed back by type. Picking a
 * brand or switching vehicle type clears the choices that depend on it. AddCarConfirm alerts on
 * the first empty field. AddCar builds a Transport and calls AddTransport for Create or
 * EditTransport otherwise, then closes the screen on success.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.ProfileInformation.UserTransport
{
    public class EditUserTransportViewModel : BaseViewModel
    {
        private readonly IUserTransportService _userTransportService;

        /// <summary>
        /// Existing vehicle for an edit. AddCar reads its Id with ?., so a missing vehicle sends a
        /// null UserCarId.
        /// </summary>
        private UserTransportPOCO _userTransport;
        /// <summary>
        /// Only Create is checked; any other value is treated as an edit by Initialize and AddCar.
        /// </summary>
        private OperationType _operationType;

        private TransportType _transportType;
        private AutocompletePOCO _brand;
        private AutocompletePOCO _model;
        private AutocompletePOCO _color;
        private string _registrationNumber;

        public TransportType TransportType
        {
            get => _transportType;
            set => SetProperty(ref _transportType, value);
        }

        public AutocompletePOCO Brand
        {
            get => _brand;
            set => SetProperty(ref _brand, value);
        }

        public AutocompletePOCO Model
        {
            get => _model;
            set => SetProperty(ref _model, value);
        }

        public AutocompletePOCO Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public string RegistrationNumber
        {
            get => _registrationNumber;
            set => SetProperty(ref _registrationNumber, value);
        }

        public ICommand OpenAutocompleteCommand { get; }
        public ICommand AddCarCommand { get; }
        public ICommand ChooseTransportTypeCommand { get; }
        public ICommand SelectCarCommand { get; }
        public ICommand SelectMotorcycleCommand { get; }

        public EditUserTransportViewModel(IUserTransportService userTransportService)
        {
            _userTransportService = userTransportService;

            OpenAutocompleteCommand = ServerCommandWrapperService.GetParallelCommand<AutocompleteType>(TryNavigateToAutocomplete);
            // AddCarConfirm returns false after alerting the first field that is still empty:
            // brand, model, color, then registration number.
            AddCarCommand = ServerCommandWrapperService.GetWithBusyCommand(AddCar, AddCarConfirm);
            ChooseTransportTypeCommand = ServerCommandWrapperService.GetParallelCommand(ChooseTransportType);
            SelectCarCommand = ServerCommandWrapperService.GetParallelCommand(SelectCar);
            SelectMotorcycleCommand = ServerCommandWrapperService.GetParallelCommand(SelectMotorcycle);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // Prepare needs a non-null parameter; there is no null check before Deserialize.
            var transportParameter = parameter.Deserialize<TransportParameter>();
            _userTransport = transportParameter.UserTransport;
            _operationType = transportParameter.OperationType;
        }

        public override Task Initialize()
        {
            // A new vehicle starts with an empty form.
            if (_operationType == OperationType.Create) { return Task.FromResult(false); }

            // TransportType is set first because mapping the model uses it.
            TransportType = _userTransport.TransportBrand.TransportType;
            Brand = new AutocompletePOCO(AutocompleteMapperFactory.ToAutocompleteItem(_userTransport.TransportBrand, AutocompleteType.TransportBrand));
            Model = new AutocompletePOCO(AutocompleteMapperFactory.ToAutocompleteItem(_userTransport.TransportModel, AutocompleteType.TransportModel, TransportType));
            Color = new AutocompletePOCO(AutocompleteMapperFactory.ToAutocompleteItem(_userTransport.TransportColor, AutocompleteType.TransportColor));
            RegistrationNumber = _userTransport.RegistrationNumber;

            return Task.FromResult(true);
        }

        private void SetSelectedItem(AutocompletePOCO selectedItem, AutocompleteType autocompleteType)
        {
            switch (autocompleteType)
            {
                case AutocompleteType.TransportBrand:
                    // A new brand invalidates the chosen model; the color is kept.
                    Model = null;
                    Brand = selectedItem;
                    break;

                case AutocompleteType.TransportModel:
                    Model = selectedItem;
                    break;

                case AutocompleteType.TransportColor:
                    Color = selectedItem;
                    break;
            }
        }

        private void ChooseTransportType()
        {
            // Each item carries the command that applies its type: Id 0 is car and Id 1 is
            // motorcycle.
            var transportTypes = new List<SelectorItem>()
            {
                new SelectorItem() { Text = GetText("Profile.Transport.Car"), Id = 0, Command = SelectCarCommand },
                new SelectorItem() { Text = GetText("Profile.Transport.Motorcycle"), Id = 1, Command = SelectMotorcycleCommand }
            };

            UserInteractionService.Selector(transportTypes, (selector) => { MakeChoose(selector, null); }, GetText("Profile.Transport.SelectTransportType"), GetText("CancelString"));
        }

        private void SelectCar()
        {
            // Brands and models are specific to a vehicle type, so both are cleared even if the
            // same type is chosen again. Color and registration number are kept.
            TransportType = TransportType.CAR;

            Model = null;
            Brand = null;
        }

        private void SelectMotorcycle()
        {
            TransportType = TransportType.MOTORCYCLE;

            Model = null;
            Brand = null;
        }

        private async Task AddCar()
        {
            // This relies on Brand, Model and Color being non-null, which AddCarConfirm checks.
            // Color.Additional holds the color code and must be a string or null for the cast to
            // succeed.
            var transport = new Transport()
            {
                UserCarId = _userTransport?.Id,
                RegistrationNumber = RegistrationNumber,
                Brand = new TransportBrand()
                {
                    Id = Brand.Id,
                    Name = Brand.Title,
                    LogoLink = Brand.LogoUrl,
                    TransportType = TransportType
                },
                Model = new TransportModel()
                {
                    ModelId = Model.Id,
                    Name = Model.Title,
                },
                Color = new TransportColor()
                {
                    ColorId = Color.Id,
                    Name = Color.Title,
                    Code = (string)Color.Additional
                }
            };

            // Both branches build the same Transport; they differ only in which service call
            // receives it.
            if (_operationType == OperationType.Create)
            {
                var addResult = await _userTransportService.AddTransport(transport);
                if (!addResult.OperationSucceeded)
                {
                    // On failure the screen stays open and the service's Result is shown.
                    await AsyncAlertFromResources(addResult.Result);
                    return;
                }

                await NavigationService.Close(this);
            }
            else
            {
                var editResult = await _userTransportService.EditTransport(transport);
                if (!editResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources(editResult.Result);
                    return;
                }

                await NavigationService.Close(this);
            }
        }

        private async Task<bool> AddCarConfirm()
        {
            if (Brand == null)
            {
                await AsyncAlertFromResources("ChooseBrandString");

                return false;
            }

            if (Model == null)
            {
                await AsyncAlertFromResources(GetText("ChooseModelString"));

                return false;
            }

            if (Color == null)
            {
                await AsyncAlertFromResources(GetText("ChooseColorString"));

                return false;
            }

            // A registration number made only of whitespace counts as missing.
            if (string.IsNullOrWhiteSpace(RegistrationNumber))
            {
                await AsyncAlertFromResources(GetText("InputRegisteredNumberString"));

                return false;
            }

            return true;
        }

        private async Task TryNavigateToAutocomplete(AutocompleteType autocompleteType)
        {
            AutocompleteParameter parameter;
            switch (autocompleteType)
            {
                case AutocompleteType.TransportBrand:
                    // The brand list is limited to the current vehicle type.
                    parameter = new TransportBrandAutocompleteParameter(TransportType);
                    break;

                case AutocompleteType.TransportModel:
                    // Choosing a model requires a brand, because the model list is queried by
                    // Brand.Id and vehicle type.
                    if (Brand == null)
                    {
                        await AsyncAlertFromResources(GetText("ChooseBrandString"));
                        return;
                    }

                    parameter = new TransportModelAutocompleteParameter(Brand.Id, TransportType);
                    break;

                case AutocompleteType.TransportColor:
                    parameter = new AutocompleteParameter() { AutocompleteType = autocompleteType };
                    break;

                // Other autocomplete types are ignored and nothing opens.
                default:
                    return;
            }

            // The screen returns a ViewModelResult. A cancelled choice yields null and leaves the
            // form unchanged. Example: choosing a brand clears Model and then sets Brand through
            // SetSelectedItem.
            AutocompletePOCO selectedAutocomplete = (await NavigationService.Navigate<AutocompleteViewModel, ViewModelParameter, ViewModelResult>(new AutocompleteViewModelParameter { Parameter = parameter }))?.Deserialize<AutocompletePOCO>();
            if (selectedAutocomplete == null) { return; }

            SetSelectedItem(selectedAutocomplete, autocompleteType);
        }
    }
}
