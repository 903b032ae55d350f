/*
 * Wraps a Counter for display in a list. It derives the counter's number, admin request state,
 * action type, name, restriction and current indication rows through CounterExtensions helpers and
 * a per-resource ResourceSettings map. User actions run no logic here: each command publishes a
 * message carrying this instance through the messenger resolved from the IoC container, and
 * subscribers decide what happens. SetCounterWithIndications does the full refresh, while
 * UpdateCounterStateAfterAdminRequest refreshes only the state an admin request can change. Both
 * read the settings map, which only the three-argument constructor assigns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.Messages.Counters;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class CounterPOCO : MvxNotifyPropertyChanged
    {
        public CounterPOCO()
        {
        }

        public CounterPOCO(Counter counter, Dictionary<UtilityType, ResourceSettings> settings, bool adminRequestExpanded)
        {
            // _settings is assigned before SetCounterWithIndications runs because that method
            // looks up the counter's type in it.
            AdminRequestExpanded = adminRequestExpanded;
            _settings = settings;
            SetCounterWithIndications(counter);
        }

        private Dictionary<UtilityType, ResourceSettings> _settings;
        private bool _setIndicationsForbidden;
        private ItemActionType _actionType;
        private string _counterNumber;
        private List<IndicationPOCO> _currentIndications;
        private bool _adminRequestExpanded;
        private AdminRequestState _adminRequestState;

        /// <summary>
        /// These plain auto-properties raise no change notification, unlike the properties below,
        /// so views see new values only when they read them again.
        /// </summary>
        public Counter Counter { get; set; }
        public string Id { get; set; }
        public UtilityType ResourceType { get; set; }
        public string CounterName { get; set; }
        public string LastIndicationDate { get; set; }

        public bool SetIndicationsForbidden
        {
            get => _setIndicationsForbidden;
            set => SetProperty(ref _setIndicationsForbidden, value);
        }

        public ItemActionType ActionType
        {
            get => _actionType;
            set => SetProperty(ref _actionType, value);
        }

        public string CounterNumber
        {
            get => _counterNumber;
            set => SetProperty(ref _counterNumber, value);
        }

        public List<IndicationPOCO> CurrentIndications
        {
            get => _currentIndications;
            set => SetProperty(ref _currentIndications, value);
        }

        public bool AdminRequestExpanded
        {
            get => _adminRequestExpanded;
            set => SetProperty(ref _adminRequestExpanded, value);
        }

        public AdminRequestState AdminRequestState
        {
            get => _adminRequestState;
            set => SetProperty(ref _adminRequestState, value);
        }

        private MvxCommand _collapseAdminRequestCommand;

        public ICommand CollapseAdminRequestCommand
        {
            // The command is created once on first read and then cached. The messenger is resolved
            // when the command runs, not when the command is created.
            get => _collapseAdminRequestCommand ??= new MvxCommand(() =>
            {
                // Collapse and expand publish the same message type and differ only in the final
                // flag, false here and true below. This instance is both the sender and the
                // payload.
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ExpandAdminRequestMessage(this, this, false));
            });
        }

        private MvxCommand _expandAdminRequestCommand;

        public ICommand ExpandAdminRequestCommand
        {
            get => _expandAdminRequestCommand ??= new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ExpandAdminRequestMessage(this, this, true));
            });
        }

        private MvxCommand _confirmRequestCommand;

        public ICommand ConfirmAdminRequestCommand
        {
            get => _confirmRequestCommand ??= new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ConfirmAdminRequestMessage(this, this));
            });
        }

        private MvxCommand _openCounterCommand;

        public ICommand OpenCounterCommand
        {
            get => _openCounterCommand ??= new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenCounterMessage(this, this));
            });
        }

        private MvxCommand _showIndicationsHistoryCommand;

        public ICommand ShowIndicationsHistoryCommand
        {
            get => _showIndicationsHistoryCommand ??= new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowIndicationsHistoryMessage(this, this));
            });
        }

        private MvxCommand _counterActionCommand;

        public ICommand CounterActionCommand
        {
            get => _counterActionCommand ??= new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new CounterActionMessage(this, this));
            });
        }

        public void SetCounterWithIndications(Counter counter)
        {
            Counter = counter;
            Id = counter.Id;
            ResourceType = counter.Type;
            AdminRequestState = CounterExtensions.GetAdminRequestState(counter);
            CounterNumber = CounterExtensions.GetCounterNumberWithComment(counter);
            LastIndicationDate = CounterExtensions.GetIndicationsPeriod(counter.Indication.Period);

            // When there are no settings for this type, the method stops after the identity
            // fields. ActionType, CounterName, SetIndicationsForbidden and CurrentIndications then
            // keep their previous values, or their defaults on the first call.
            if (!_settings.ContainsKey(counter.Type))
            {
                return;
            }

            var resourceSettings = _settings[counter.Type];

            ActionType = CounterExtensions.GetCounterActionType(counter, resourceSettings);
            CounterName = CounterExtensions.GetCounterName(resourceSettings, ResourceType);
            SetIndicationsForbidden = CounterExtensions.GetIndicationsForbidden(counter, resourceSettings);
            // Indications are sorted by key and become List-type rows that use the resource's
            // CounterPrecision. Assigning a new list raises one change notification for the whole
            // collection.
            CurrentIndications = counter.Indication.Indications.OrderBy(x => x.Key)
                .Select(x => new IndicationPOCO(x.Key, x.Value, counter.Indication, counter.Unit, IndicationType.List, resourceSettings.CounterPrecision, false, false)).ToList();
        }

        /// <summary>
        /// Refreshes only Counter, AdminRequestState, ActionType and SetIndicationsForbidden. Id,
        /// CounterNumber, CounterName, LastIndicationDate and CurrentIndications keep the values
        /// from the last full refresh.
        /// </summary>
        public void UpdateCounterStateAfterAdminRequest(Counter counter)
        {
            Counter = counter;
            AdminRequestState = CounterExtensions.GetAdminRequestState(counter);
            // The same missing-settings rule applies as in the full refresh, but AdminRequestState
            // has already been updated even when the type has no settings.
            if (!_settings.ContainsKey(counter.Type))
            {
                return;
            }

            var resourceSettings = _settings[counter.Type];
            ActionType = CounterExtensions.GetCounterActionType(counter, resourceSettings);
            SetIndicationsForbidden = CounterExtensions.GetIndicationsForbidden(counter, resourceSettings);
        }
    }
}
