/*
 * Drives the screen for creating a counter for an apartment or editing an existing one. Prepare
 * reads the navigation parameter, and in edit mode InitCounter fills every field from the given
 * counter. The selector commands open pickers for resource type, zone count and unit, and each
 * picked item comes back through MakeChoose to its item command. _counterPrecision must be set
 * before CounterZoneCount is assigned, because the zone setter builds its input items with the
 * current precision. Saving first runs SavePreCheck, then builds a Counter and sends it to
 * AddCounter or EditCounter, showing an alert on failure or closing on success.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Counters;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.Associations.Counters
{
    public class AddCounterViewModel : BaseViewModel
    {
        private readonly ICountersOperationService _countersOperationService;


        /// <summary>
        /// Only sent to the service on create; edit relies on the counter's own Id.
        /// </summary>
        private string _apartmentId;

        /// <summary>
        /// Per-utility settings keyed by utility type; the source of resource names, unit lists and
        /// counter precision.
        /// </summary>
        private Dictionary<UtilityType, ResourceSettings> _settings;

        private OperationType _operationType;

        /// <summary>
        /// The counter being edited, taken from the parameter; Save reads its Id through a
        /// null-conditional, so create mode works without one.
        /// </summary>
        private Counter _counter;

        /// <summary>
        /// Set to false in edit mode when the existing indication is already charged; it also locks
        /// unit selection in SelectUnit.
        /// </summary>
        private bool _canEditPeriod = true;

        private DateTime _indicationsPeriod = DateTime.Today;

        /// <summary>
        /// Passed to every AddZonePOCO the zone-count setter creates, so it has to be updated
        /// before CounterZoneCount changes.
        /// </summary>
        private int _counterPrecision;

        /// <summary>
        /// Every command is wrapped by ServerCommandWrapperService; the save command is also given
        /// SavePreCheck.
        /// </summary>
        public AddCounterViewModel(
            ICountersOperationService countersOperationService)
        {
            _countersOperationService = countersOperationService;
            SelectResourceTypeCommand = ServerCommandWrapperService.GetParallelCommand(SelectResourceType);
            SelectCounterZoneCountCommand = ServerCommandWrapperService.GetParallelCommand(SelectCounterZoneCount);
            SelectCounterZoneCountItemCommand = ServerCommandWrapperService.GetParallelCommand<int>(SelectCounterZoneCountItem);
            IndicationDateChangedCommand = ServerCommandWrapperService.GetParallelCommand<DateTime>(IndicationDateChanged);
            SelectUnitCommand = ServerCommandWrapperService.GetParallelCommand(SelectUnit);
            SelectUnitItemCommand = ServerCommandWrapperService.GetParallelCommand<ResourceUnit>(SelectUnitItem);
            SaveCommand = ServerCommandWrapperService.GetWithBusyCommand(Save, SavePreCheck);
        }



        /// <summary>
        /// Plain auto-property with no change notification; only Prepare sets it, before the view
        /// binds.
        /// </summary>
        public bool CanSelectResourceType { get; set; }

        private ResourceType _selectedResource;
        public ResourceType SelectedResource
        {
            get => _selectedResource;
            set => SetProperty(ref _selectedResource, value);
        }

        private bool _canSelectCounterZoneCount;
        public bool CanSelectCounterZoneCount
        {
            get => _canSelectCounterZoneCount;
            set => SetProperty(ref _canSelectCounterZoneCount, value);
        }

        private int? _counterZoneCount;
        public int? CounterZoneCount
        {
            get => _counterZoneCount;
            // Every non-null assignment rebuilds Zones from scratch, even with the same count, so
            // values already typed are lost. For example, value 3 gives items numbered 1, 2 and 3,
            // each told the total is 3 and marked editable. Null clears Zones entirely.
            set
            {
                SetProperty(ref _counterZoneCount, value);
                if (value == null)
                {
                    Zones = null;
                    return;
                }

                Zones = Enumerable.Range(0, value.Value)
                    .Select(x => new AddZonePOCO(
                        x + 1,
                        value.Value,
                        _counterPrecision,
                        true))
                    .ToList();
            }
        }

        private string _counterNumber;
        public string CounterNumber
        {
            get => _counterNumber;
            set => SetProperty(ref _counterNumber, value);
        }

        private DateTime? _dateSealed;
        public DateTime? DateSealed
        {
            get => _dateSealed;
            set => SetProperty(ref _dateSealed, value);
        }

        private DateTime? _dateAudit;
        public DateTime? DateAudit
        {
            get => _dateAudit;
            set => SetProperty(ref _dateAudit, value);
        }

        /// <summary>
        /// Starts at today's date, and the date picker command replaces it.
        /// </summary>
        public DateTime IndicationsPeriod
        {
            get => _indicationsPeriod;
            set => SetProperty(ref _indicationsPeriod, value);
        }

        public bool CanEditPeriod
        {
            get => _canEditPeriod;
            set => SetProperty(ref _canEditPeriod, value);
        }

        private List<AddZonePOCO> _zones;
        public List<AddZonePOCO> Zones
        {
            get => _zones;
            set => SetProperty(ref _zones, value);
        }

        private bool _canSelectUnit;
        public bool CanSelectUnit
        {
            get => _canSelectUnit;
            set => SetProperty(ref _canSelectUnit, value);
        }

        private List<ResourceUnit> _units;
        public List<ResourceUnit> Units
        {
            get => _units;
            set => SetProperty(ref _units, value);
        }

        private ResourceUnit _selectedUnit;
        public ResourceUnit SelectedUnit
        {
            get => _selectedUnit;
            set => SetProperty(ref _selectedUnit, value);
        }

        private string _comment;
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        public ICommand SelectResourceTypeCommand { get; }

        public ICommand SelectCounterZoneCountCommand { get; }

        public ICommand SelectCounterZoneCountItemCommand { get; }
        public ICommand IndicationDateChangedCommand { get; }

        public ICommand SelectUnitCommand { get; }
        public ICommand SelectUnitItemCommand { get; }

        public ICommand SaveCommand { get; }



        /// <summary>
        /// Fields are copied before SetTitle and InitCounter run, because both read _operationType,
        /// and InitCounter also reads _settings and _counter.
        /// </summary>
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var param = parameter.Deserialize<AddEditCounterParameter>();

            _settings = param.Settings;
            _apartmentId = param.ApartmentId;
            _operationType = param.OperationType;
            _counter = param.Counter;

            CanSelectResourceType = _operationType == OperationType.Create;
            SetTitle();

            if (_operationType == OperationType.Edit)
            {
                InitCounter();
            }
        }

        private void SetTitle()
        {
            if (_operationType == OperationType.Create)
            {
                Title = GetText("Counters.Add.Title");
                return;
            }

            Title = GetText("Counters.Edit.Title");
        }

        /// <summary>
        /// Only runs in edit mode and assumes _counter and its Indication are present.
        /// </summary>
        private void InitCounter()
        {
            var settings = _settings.GetValueOrDefault(_counter.Type);

            SelectedResource = new ResourceType(
                _counter.Type,
                settings.ResourceName,
                false);

            // Builds a provisional Zones list before _counterPrecision is updated; that list is
            // replaced further down with one built from the stored indications.
            CounterZoneCount = _counter.Zones;
            // Only electricity counters let the user change the zone count.
            CanSelectCounterZoneCount = SelectedResource.UtilityType == UtilityType.ELECTRICITY;


            Units = settings.Units;
            SelectedUnit = _counter.Unit;

            CanSelectUnit = true;

            DateSealed = _counter.DateSealed;
            DateAudit = _counter.DateAudit;
            IndicationsPeriod = _counter.Indication.Period;
            CounterNumber = _counter.Number;
            Comment = _counter.Comment;

            // A charged indication locks the period, the unit and every zone value.
            CanEditPeriod = !_counter.Indication.Charged;

            _counterPrecision = settings.CounterPrecision;
            // Builds one zone per stored indication, keyed by its zone number. Each start value is
            // written in invariant culture, so 123.5 becomes "123.5", which TryGetZones can parse
            // back unchanged.
            Zones = _counter.Indication.Indications
                .Select(x =>
                new AddZonePOCO(
                    x.Key,
                    _counter.Indication.Indications.Count,
                    _counterPrecision,
                    !_counter.Indication.Charged)
                {
                    CurrentValue = x.Value.Start.ToString(CultureInfo.InvariantCulture),
                })
                .ToList();
        }

        /// <summary>
        /// Does nothing outside create mode. It passes every configured resource to the picker,
        /// with the third ResourceType argument set from !ResourceEnabled.
        /// </summary>
        private async Task SelectResourceType()
        {
            if (!CanSelectResourceType)
            {
                return;
            }

            var result = await NavigationService.Navigate<SelectResourceTypeViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(_settings
                .Select(x => new ResourceType(
                    x.Key,
                    x.Value.ResourceName,
                    !x.Value.ResourceEnabled))));

            // A null result means the picker was closed without a choice, so the current selection
            // stays as it was.
            if (result == null)
            {
                return;
            }

            SelectedResource = result.Deserialize<ResourceType>();

            var settings = _settings.GetValueOrDefault(SelectedResource.UtilityType);
            Units = settings.Units;
            // Precision is updated here, before CounterZoneCount is assigned below, so the new
            // zone items use the new resource's precision.
            _counterPrecision = settings.CounterPrecision;

            // With exactly one unit it is picked automatically; otherwise the previous unit is
            // cleared so one from another resource cannot carry over.
            if (Units.Count == 1)
            {
                SelectedUnit = Units.FirstOrDefault();
            }
            else
            {
                SelectedUnit = null;
            }
            CanSelectUnit = true;

            if (SelectedResource.UtilityType == UtilityType.ELECTRICITY)
            {
                // A null count forces the user to choose one, and SavePreCheck rejects saving
                // until they do.
                CounterZoneCount = null;
                CanSelectCounterZoneCount = true;
            }
            else
            {
                // Other resources are fixed at a single zone.
                CounterZoneCount = 1;
                CanSelectCounterZoneCount = false;
            }
        }

        /// <summary>
        /// Blocked only when an existing counter's indication is charged; in create mode _counter
        /// may be null, and the null-conditionals then let the selector open.
        /// </summary>
        private void SelectCounterZoneCount()
        {
            if (_counter?.Indication?.Charged == true)
            {
                return;
            }

            var items = new List<SelectorItem>();
            // Offers one to three zones: Id runs 0 to 2 while Parameter carries the actual count,
            // 1 to 3.
            for (var i = 0; i < 3; i++)
            {
                items.Add(new SelectorItem
                {
                    Id = i,
                    Text = (i + 1).GetCounterZoneCountName(),
                    Command = SelectCounterZoneCountItemCommand,
                    Parameter = i + 1
                });
            }

            UserInteractionService.Selector(items, selector => MakeChoose(selector),
                GetText("Counter.SelectCounterType"),
                GetText("CancelString"));
        }

        /// <summary>
        /// Runs the chosen item's own command with its parameter, so a single selector callback
        /// serves both the zone-count and unit pickers.
        /// </summary>
        protected override void MakeChoose(SelectorItem selector, object? item = null)
        {
            selector?.Command?.Execute(selector.Parameter);
        }

        private void SelectCounterZoneCountItem(int counterType)
        {
            CounterZoneCount = counterType;
        }

        /// <summary>
        /// Gated on CanEditPeriod, so a charged counter's unit cannot be changed.
        /// </summary>
        private void SelectUnit()
        {
            if (!CanEditPeriod)
            {
                return;
            }

            var items = new List<SelectorItem>();
            for (int i = 0; i < Units.Count; i++)
            {
                items.Add(new SelectorItem
                {
                    Id = i,
                    Text = Units[i].Name,
                    Command = SelectUnitItemCommand,
                    Parameter = Units[i]
                });
            }

            UserInteractionService.Selector(items, selector => MakeChoose(selector),
                GetText("Counter.SelectUnit"),
                GetText("CancelString"));
        }

        private void SelectUnitItem(ResourceUnit unit)
        {
            SelectedUnit = unit;
        }

        private void IndicationDateChanged(DateTime date)
        {
            IndicationsPeriod = date;
        }


        /// <summary>
        /// Fails as a whole if any zone value does not parse as an invariant-culture number: "12.5"
        /// gives 12.5, while empty, null or "abc" fail. Zone numbers are unique here, coming either
        /// from Range or from dictionary keys, so ToDictionary never sees a duplicate key.
        /// </summary>
        private TryResult<Dictionary<int, IndicationValue>> TryGetZones()
        {
            if (Zones.FirstOrDefault(x => double.TryParse(x.CurrentValue, NumberStyles.Number, CultureInfo.InvariantCulture, out _) == false) != null)
            {
                return TryResult.Unsucceed<Dictionary<int, IndicationValue>>();
            }

            var zones = Zones.Select(x =>
            new KeyValuePair<int, IndicationValue>(
                x.ZoneNumber,
                new IndicationValue
                {
                    Start = double.Parse(x.CurrentValue, NumberStyles.Number, CultureInfo.InvariantCulture),
                }))
                .ToDictionary(x => x.Key, y => y.Value);

            return TryResult.Create(true, zones);
        }

        /// <summary>
        /// Parses the zones again rather than reusing the precheck's result, and uses their Result
        /// without checking success.
        /// </summary>
        private async Task Save()
        {
            var zoneResult = TryGetZones();

            var counter = new Counter
            {
                Id = _counter?.Id,
                Number = CounterNumber,
                Type = SelectedResource.UtilityType,
                Zones = CounterZoneCount ?? 1,
                DateSealed = DateSealed?.ToDateWithoutTimeZone(),
                DateAudit = DateAudit?.ToDateWithoutTimeZone(),
                Unit = SelectedUnit,
                Comment = Comment,
                Indication = new IndicationInfo
                {
                    Period = IndicationsPeriod.ToDateWithoutTimeZone(),
                    Indications = zoneResult.Result
                }
            };

            // On failure in either branch, the message from the result is shown and the screen
            // stays open; only success reaches Close.
            if (_operationType == OperationType.Create)
            {
                var result = await _countersOperationService.AddCounter(_apartmentId, counter);

                if (result.OperationSucceeded == false)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
            }
            else
            {
                var result = await _countersOperationService.EditCounter(counter);

                if (result.OperationSucceeded == false)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
            }

            await NavigationService.Close(this);
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure, so the user sees one
        /// alert at a time: resource, zone count, number, unit, then zone values.
        /// </summary>
        private async Task<bool> SavePreCheck()
        {
            if (SelectedResource == null)
            {
                await AsyncAlertFromResources(GetText("Counter.ResourceTypeRequired"));
                return false;
            }

            if (CounterZoneCount == null)
            {
                await AsyncAlertFromResources(GetText("Counter.CounterTypeRequired"));
                return false;
            }

            if (string.IsNullOrEmpty(CounterNumber))
            {
                await AsyncAlertFromResources(GetText("Counter.CounterNumberRequired"));
                return false;
            }

            if (SelectedUnit == null)
            {
                await AsyncAlertFromResources(GetText("Counter.CounterUnitRequired"));
                return false;
            }

            TryResult<Dictionary<int, IndicationValue>> zoneResult = TryGetZones();

            if (zoneResult.OperationSucceeded == false)
            {
                await AsyncAlertFromResources(GetText("Counter.CounterIndicationRequired"));
                return false;
            }

            return true;
        }
    }
}
