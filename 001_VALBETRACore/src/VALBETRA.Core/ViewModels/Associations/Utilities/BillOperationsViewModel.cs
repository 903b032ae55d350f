/*
 * Lists one apartment's payment operations for one utility type, paged from the payment API, and
 * opens payment, accrual and counter screens from them. Prepare copies the ids and the bill type
 * detail from the navigation parameter and must run before any load, since loads use those ids and
 * set EmptyData.State. SyncData, ReloadData, OnResume off iOS and each return to the foreground
 * call FillItemsSourceTask, which replaces the list with the first page. LoadMore appends later
 * pages, and both hold Blocker while they run. Operations pushed by the notification hub are put
 * on top until OnDestroy detaches the handler.
 */
using VALBETRA.Core.Common.Models;
using MvvmCross.Commands;
using System;
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Common.Models.UserInteraction;
using System.Linq;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using System.Threading.Tasks;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.DTO.Utilities;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.DTO.Counters;
using VALBETRA.Core.Units.Associations;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Counters;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Associations.Counters;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    /// <summary>
    /// Прикладна модель для списку платал по ЖКП
    /// </summary>
    public class BillOperationsViewModel : BaseListViewModel
    {
        #region Services

        /// <summary>
        /// Supplies the operation pages and the payment and accrual details; FillItemsSourceTask,
        /// LoadMore and SelectionChanged use it.
        /// </summary>
        private readonly IPaymentApiService _paymentApiService;
        /// <summary>
        /// Used only by InitCounters, which stops calling it once _counters is set.
        /// </summary>
        private readonly ICountersApiService _countersApiService;
        /// <summary>
        /// Read by OnResume, which skips the reload on iOS.
        /// </summary>
        private readonly IPlatformService _platformService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        /// <summary>
        /// Resolves the apartment in Prepare; its FullName becomes ApartmentInfo and its role
        /// decides CanAddCounter.
        /// </summary>
        private readonly IUserAddressService _userAddressService;

        #endregion

        #region Fields

        private string _name;

        /// <summary>
        /// Both ids come from the parameter in Prepare; every API call here sends the apartment id,
        /// and the list calls and Pay also send the association id.
        /// </summary>
        private string _apartmentId;
        private string _associationId;

        /// <summary>
        /// Taken from the bill type detail; when false, InitCounters returns before calling the
        /// counters API, so _counters stays null and AddIndication does nothing.
        /// </summary>
        private bool _countersPresent;

        /// <summary>
        /// Null until InitCounters finds at least one counter of the current UtilityType; once set
        /// it is not fetched again, since InitCounters returns early when it is non-null.
        /// </summary>
        private List<Counter> _counters;
        /// <summary>
        /// Settings by utility type from the same counters response; NavigateToCounter passes the
        /// whole dictionary, not just the entry for UtilityType.
        /// </summary>
        private Dictionary<UtilityType, ResourceSettings> _resourceSettings;
        /// <summary>
        /// Kept from Prepare so Pay can send it as a one-item list of bill types.
        /// </summary>
        public BillTypeDetail _billTypeDetail;
        
        #endregion

        #region Properties

        #region Visibility properties

        /// <summary>
        /// Чи доступні счітчики
        /// </summary>
        public bool CountersAvailable
        {
            // Becomes true when the counter settings for UtilityType allow setting indications
            // (see InitCounters); it is left unchanged when the settings have no entry for the
            // type.
            get => _countersAvailable;
            set => SetProperty(ref _countersAvailable, value);
        }

        #endregion

        #region Calculation properties

        /// <summary>
        /// Тип ЖКП для фільтрування
        /// </summary>
        public UtilityType UtilityType
        {
            get => _utilityType;
            set => SetProperty(ref _utilityType, value);
        }

        /// <summary>
        /// Строка адреси квартири
        /// </summary>
        public string ApartmentInfo { get; set; }

        /// <summary>
        /// Уся сума ЖКП
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// Керований список, отриманий від сервера
        /// </summary>
        public MvxObservableCollection<BillOperation> ManagedItemsSource => (MvxObservableCollection<BillOperation>)ItemsSource;

        /// <summary>
        /// Чи доступне додавання нового показника ЖКП
        /// </summary>
        public bool CanAddCounter 
        { 
            get => _canAddCounter; 
            set => SetProperty(ref _canAddCounter, value); 
        }

        /// <summary>
        /// Чи можна оплатити декілька ЖКП
        /// </summary>
        public bool CanPayMultiple
        {
            get => _canPayMultiple;
            set => SetProperty(ref _canPayMultiple, value);
        }
        #endregion

        #endregion

        #region Command

        /// <summary>
        /// Команда для оплати ЖКП
        /// </summary>
        public ICommand PayCommand { get; }

        /// <summary>
        /// Команда для додавання нового показника ЖКП
        /// </summary>
        public ICommand AddIndicationsCommand { get; }

        #endregion

        #region Constructors

        public BillOperationsViewModel(IUserAddressService userAddressService, IPaymentApiService paymentApiService, ICountersApiService countersApiService, IPlatformService platformService, IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _userAddressService = userAddressService;
            _paymentApiService = paymentApiService;
            _countersApiService = countersApiService;
            _platformService = platformService;
            _associationEmptyInfoService = associationEmptyInfoService;
            // Reloads the list whenever the app reports a state change that is not a move to the
            // background, so the list catches up after the app returns.
            Subscriptions.Add(Messenger.Subscribe<ChangeStateAppMessages>(async msg =>
            {
                if (msg.InBackground)
                {
                    return;
                }

                await FillItemsSourceTask();
            }));
            
            NotificationHubService.OnBillOperationAdded += BillOperationAdded;

            PayCommand = ServerCommandWrapperService.GetParallelCommand(Pay);
            AddIndicationsCommand = ServerCommandWrapperService.GetWithBusyCommand(AddIndication);
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Передати параметри для перезапису стану прикладної моделі
        /// </summary>
        /// <param name="parameter">Параметри прикладної моделі для копіювання</param>
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var paramBundle = parameter.Deserialize<BillOperationsViewModelParameter>();
            _associationId = paramBundle.AssociationId;
            _apartmentId = paramBundle.ApartmentId;
            // When no apartment is found, ApartmentInfo is null and SetCanAddCounter leaves
            // CanAddCounter as it was.
            var apartment = _userAddressService.GetApartment(paramBundle.ApartmentId);
            ApartmentInfo = apartment?.FullName;
            Amount = paramBundle.BillTypeDetail.Amount;
            UtilityType = paramBundle.BillTypeDetail.Type;
            _countersPresent = paramBundle.BillTypeDetail.CountersPresent;
            _name = paramBundle.BillTypeDetail.Name;
            Title = _name;
            _billTypeDetail = paramBundle.BillTypeDetail;
            CanPayMultiple = paramBundle.BillTypeDetail.CanPayMultiple();
            SetCanAddCounter(apartment);
            // EmptyData is created here, so FillItemsSourceTask, which sets its State, needs
            // Prepare to have run first.
            EmptyData = new EmptyData(InternetEmptyViewType.BillOperations,
                _associationEmptyInfoService.GetEmptyInfoByApartment(_apartmentId, AssociationInfoType.BillOperations));
        }

        public override async void OnResume()
        {
            base.OnResume();

            // On iOS resuming does not reload; other platforms reload the first page on each
            // resume.
            if (_platformService.Platform == DevicePlatform.Ios)
            {
                return;
            }
            
            await FillItemsSourceTask();
        }

        /// <summary>
        /// Синхронізація асинхронних даних, при створенні прикладної моделі
        /// </summary>
        /// <returns></returns>
        protected override Task SyncData()
        {
            return FillItemsSourceTask();
        }

        /// <summary>
        /// Оновлення даних при запиті користувача
        /// </summary>
        protected override async Task ReloadData()
        {
            await FillItemsSourceTask();
        }

        /// <summary>
        /// Отримання та обробка нових даних
        /// </summary>
        protected override async Task FillItemsSourceTask()
        {
            // InitCounters is async void, so the list request starts without waiting for the
            // counters; it makes no request once _counters is set or when the bill type has no
            // counters.
            InitCounters();

            // Waits for Blocker, which LoadMore also takes; both release it at the end.
            // ConfigureAwait(false) lets the rest continue on any thread.
            await Blocker.WaitAsync().ConfigureAwait(false);

            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Always asks for page 0 with the current page size, so a reload discards any
                // pages loaded before.
                var billOperationResult = await _paymentApiService.GetBillOperations(_associationId, _apartmentId, UtilityType, null, 0, CurrentLimit);
            
                if (!billOperationResult.OperationSucceeded)
                {
                    
                    // On failure the shown list is kept; the no-connection view replaces it only
                    // when there is nothing to show.
                    if (ManagedItemsSource == null || ManagedItemsSource.Count == 0)
                    {                        
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }
            
                // Paging restarts: CurrentPage goes from 0 to 1 after the first page, so the next
                // LoadMore requests page 1, the second page.
                CurrentPage = 0;

                // The old collection is cleared before a new one replaces it; the null check
                // covers the first load, when no collection exists yet.
                ManagedItemsSource?.Clear();

                EmptyData.State = billOperationResult.Result.Content.Count == 0
                    ? EmptyViewState.EmptyList
                    : EmptyViewState.None;

                CurrentPage ++;

                ItemsSource = new MvxObservableCollection<BillOperation>(billOperationResult.Result.Content);

                // A full page means more may follow: with CurrentLimit 20, a page of 20 leaves
                // CanLoadMore true and a page of 13 sets it false.
                CanLoadMore = billOperationResult.Result.Content.Count >= CurrentLimit;
            });

            IsLoading = false;
            
            Blocker.Release();
        }

        /// <summary>
        /// Обробка натиску на елемент списку
        /// </summary>
        /// <param name="selector">Обраний елемент</param>
        /// <param name="item">Дані обраного елементу</param>
        protected override async void MakeChoose(SelectorItem selector, object item = null)
        {
            // selector.Parameter holds the Counter that AddIndication put into each SelectorItem.
            var counter = (Counter)selector.Parameter;
            await NavigateToCounter(counter);
        }

        /// <summary>
        /// Підвантаження додаткових даних запиту, пагінація
        /// </summary>
        protected override async Task LoadMore()
        {            
            await Blocker.WaitAsync().ConfigureAwait(false);

            IsMoreLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Checked after Blocker is held, so a reload that finished meanwhile and found a
                // short first page also stops this load.
                if (!CanLoadMore)
                {
                    return;
                }
                
                // CurrentPage is the index of the next page: right after a reload it is 1, and
                // each successful load moves it on by one.
                var billOperationResult = await _paymentApiService.GetBillOperations(_associationId, _apartmentId, UtilityType, null, CurrentPage, CurrentLimit);
            
                if (!billOperationResult.OperationSucceeded)
                {
                    // A failed page leaves CurrentPage and CanLoadMore as they were, so the same
                    // page is asked for on the next LoadMore.
                    return;
                }
                
                CurrentPage ++;
                
                ManagedItemsSource.AddRange(billOperationResult.Result.Content);

                CanLoadMore = billOperationResult.Result.Content.Count >= CurrentLimit;
            });
            
            IsMoreLoading = false;

            Blocker.Release();
        }

        /// <summary>
        /// Обробка натиску на елемент запиту, відкриває деталі операції
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override async Task SelectionChanged(object item)
        {
            // Only operations with DetailsAvailable open a details page; other taps and
            // non-BillOperation items are ignored.
            if (!(item is BillOperation billOperation) || !billOperation.DetailsAvailable)
            {
                return;
            }

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                // Payments and refunds share the payment details call; accruals use their own, and
                // operations of any other type open nothing.
                if (billOperation.Type == RentOperationType.PAYMENT || billOperation.Type == RentOperationType.REFUND)
                {
                    var paymentDetailResult = await _paymentApiService.GetPaymentDetails(_apartmentId, billOperation.Id);

                    if (!paymentDetailResult.OperationSucceeded)
                    {
                        // A failed request shows the localized error for its ErrorKey and stays on
                        // this page.
                        await AsyncAlertFromResources(paymentDetailResult.ErrorKey);
                        return;
                    }

                    paymentDetailResult.Result.Type = billOperation.Type;

                    await NavigationService.Navigate<PaymentDetailsViewModel, ViewModelParameter>(new ViewModelParameter(paymentDetailResult.Result));
                }
                else if (billOperation.Type == RentOperationType.ACCRUAL)
                {
                    var paymentDetailResult = await _paymentApiService.GetAccrualDetails(_apartmentId, billOperation.Id);

                    if (!paymentDetailResult.OperationSucceeded)
                    {
                        await AsyncAlertFromResources(paymentDetailResult.ErrorKey);
                        return;
                    }

                    await NavigationService.Navigate<AccrualDetailsViewModel, ViewModelParameter>(
                        new ViewModelParameter(paymentDetailResult.Result));
                }
            });
        }

        /// <summary>
        /// Loads the apartment's counters for the current UtilityType, storing them with the
        /// counter settings and setting CountersAvailable.
        /// </summary>
        private async void InitCounters()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (!_countersPresent || _counters != null)
                {
                    return;
                }

                var countersResponse = await _countersApiService.GetCounters(_apartmentId);
            
                if (!countersResponse.OperationSucceeded)
                {
                    return;
                }
            
                // Only counters of the shown UtilityType are kept; if none match, _counters stays
                // null and the next fill asks the server again.
                var counters = countersResponse.Result.Counters
                    .Where(x => x.Type == UtilityType)
                    .ToList();
            
                if (!counters.Any())
                {
                    return;
                }
            
                // Counters and settings are stored before the settings lookup, so AddIndication
                // works even when no settings exist for this type.
                _counters = counters;
                _resourceSettings = countersResponse.Result.Settings;
            
                if (!_resourceSettings.TryGetValue(UtilityType, out var settings))
                {
                    return;
                }
            
                CountersAvailable = settings.SetIndicationType != SetIndicationType.DISABLED;
            });
        }
        
        /// <summary>
        /// With one counter it opens that counter at once; with more it shows a selector whose
        /// choice reaches MakeChoose; with none loaded it does nothing.
        /// </summary>
        private async Task AddIndication()
        {
            if (_counters == null)
            {
                return;
            }
            
            if (_counters.Count == 1)
            {
                var counter = _counters.FirstOrDefault();
                await NavigateToCounter(counter);
                return;
            }
            
            var items = new List<SelectorItem>();
            
            for (var i = 0; i < _counters.Count; i++)
            {
                // Id is the counter's index in _counters and Parameter is the counter itself,
                // which MakeChoose reads back.
                items.Add(new SelectorItem
                {
                    Text = _counters[i].GetCounterFullName(),
                    Parameter = _counters[i],
                    Id = i
                });
            }
            
            UserInteractionService.Selector(items, selector => { MakeChoose(selector); }, GetText("Counter.SelectCounterString"), GetText("CancelString"));
        }

        /// <summary>
        /// Opens the multi-payment page with only this bill type, so PayApartmentViewModel shows a
        /// one-row list.
        /// </summary>
        private async Task Pay()
        {
            await NavigationService.Navigate<PayApartmentViewModel, ViewModelParameter>(new ViewModelParameter(
                new PayMultipleViewModelParameter
                {                    
                    AssociationId = _associationId,
                    ApartmentId = _apartmentId,
                    BillTypeDetails = new List<BillTypeDetail>{_billTypeDetail},
                }));
        }

        /// <summary>
        /// New operations from the notification hub go to the top of the list; if no list exists
        /// yet, a new one is created with just that operation.
        /// </summary>
        private void BillOperationAdded(object sender, BillOperation billOperation)
        {
            if (ItemsSource == null)
            {
                ItemsSource = new MvxObservableCollection<BillOperation>
                {
                    billOperation
                };
                return;
            } 

            ItemsSource.Insert(0, billOperation);
        }

        /// <summary>
        /// With no apartment CanAddCounter keeps its previous value; otherwise only the OWNER role
        /// allows adding.
        /// </summary>
        private void SetCanAddCounter(Apartment apartment)
        {
            if (apartment == null)
            {
                return;
            }
            CanAddCounter =  apartment.RoleInApartment == RoleInApartment.OWNER;
        }

        /// <summary>
        /// Passes the chosen counter with the settings for all utility types from the counters
        /// response.
        /// </summary>
        private Task NavigateToCounter(Counter counter)
        {
            return NavigationService.Navigate<OpenCounterViewModel, ViewModelParameter>(new ViewModelParameter(
                new OpenCounterViewModelParameter
                {
                    Counter = counter,
                    Settings = _resourceSettings
                }));
        }
        
        #endregion

        #region Private fields

        private bool _countersAvailable;

        #endregion
        
        #region Event

        /// <summary>
        /// Detaches the hub handler before base cleanup, so operations pushed later no longer reach
        /// this instance.
        /// </summary>
        public override void OnDestroy()
        {
            NotificationHubService.OnBillOperationAdded -= BillOperationAdded;
            base.OnDestroy();
        }

        private UtilityType _utilityType;
        private bool _canAddCounter;
        private bool _canPayMultiple;
        #endregion
    }
}
