/*
 * Confirms payment of one or more utility bill types for one apartment and opens the LiqPay form
 * for the chosen ones. Prepare wraps each bill type detail from the parameter in a
 * PayTypeDetailPOCO and computes TotalAmount. Row taps toggle selection through
 * SelectionChangedCommand, and BillRecalculateMessage also triggers a recount; both paths can
 * raise RefreshList for the view. PayCommand carries PayPreCheck, which requires a selection and a
 * total of at least 1, and Pay, which sends the bill and navigates to the returned link.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Associations;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Utilities;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    /// <summary>
    /// Прикладна модель для сторінки оплати декількох ЖКП по квартирі
    /// </summary>
    public class PayApartmentViewModel : BaseViewModel
    {
        #region Service
        
        public override string Title => GetText("Utilities.PaymentConfirmationTitle");
        private readonly IPaymentApiService _paymentService;
        private readonly IUserAddressService _userAddressService;

        #endregion
        
        #region Constructor

        public PayApartmentViewModel(IPaymentApiService paymentApiService, IUserAddressService userAddressService)
        {
            _paymentService = paymentApiService;
            _userAddressService = userAddressService;
            
            PayCommand = ServerCommandWrapperService.GetWithBusyCommand(Pay, PayPreCheck);
            SelectionChangedCommand = ServerCommandWrapperService.GetParallelCommand<PayTypeDetailPOCO>(
                SelectionChanged);

            // Any BillRecalculateMessage recomputes the total, and the message decides whether the
            // list is flagged for refresh.
            Subscriptions.Add(Messenger.Subscribe<BillRecalculateMessage>(msg =>
            {
                RecalculateTotalAmount(msg.RefreshList);
            }));
        }

        #endregion

        #region Fields

        private string _apartmentId;
        private string _associationId;

        private List<PayTypeDetailPOCO> _itemsSource;       
        private double _totalAmount;
        private bool _refreshList;

        #endregion

        #region Property

        /// <summary>
        /// Набір ЖКП, з котрих сформовано таблицю
        /// </summary>
        public List<PayTypeDetailPOCO> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        /// <summary>
        /// Сумарна номінал усіх обраних ЖКП для оплати
        /// </summary>
        public double TotalAmount
        {
            get => _totalAmount;
            set => SetProperty(ref _totalAmount, value);
        }

        /// <summary>
        /// Чи потрібно оновити список
        /// </summary>
        public bool RefreshList
        {
            get => _refreshList;
            // Unlike SetProperty, this setter raises PropertyChanged even when the value does not
            // change, so setting true again still notifies the view.
            set
            {
                _refreshList = value;
                RaisePropertyChanged(() => RefreshList);
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Команда для оплати всіх пенредставлених типів оплати
        /// </summary>
        public IMvxAsyncCommand PayCommand { get; }
        
        /// <summary>
        /// Команда із обробкою обрання чи відміни обрання типу ЖКП
        /// </summary>
        public IMvxCommand SelectionChangedCommand { get; }

        #endregion
        
        #region Methods

        /// <summary>
        /// Передати параметри для перезапису стану прикладної моделі
        /// </summary>
        /// <param name="parameter">Параметри прикладної моделі для копіювання</param>
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var paramBundle = parameter.Deserialize<PayMultipleViewModelParameter>();
            _apartmentId = paramBundle.ApartmentId;
            _associationId = paramBundle.AssociationId;
            // Makes one PayTypeDetailPOCO per bill type detail, in the order received.
            ItemsSource = paramBundle.BillTypeDetails.Select(x => new PayTypeDetailPOCO(x)).ToList();

            // The first total is computed without raising RefreshList.
            RecalculateTotalAmount(false);
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Перерахунок загальної суми У грн на основі відсумерованих ЖКП
        /// </summary>
        /// <param name="refreshList">Чи потрібно оновити список</param>
        private void RecalculateTotalAmount(bool refreshList)
        {
            // RefreshList is only ever set to true here; a false argument leaves its value alone.
            if (refreshList)
            {
                RefreshList = true;
            }

            // The total comes from the GetPayTypeDetailTotalAmount extension over all items and is
            // run again after every selection change.
            TotalAmount = ItemsSource.GetPayTypeDetailTotalAmount();
        }

        /// <summary>
        /// Інвертування статусу обрання типу ЖКП
        /// </summary>
        /// <param name="payTypeDetail"></param>
        private void SelectionChanged(PayTypeDetailPOCO payTypeDetail)
        {
            // Toggles the row, then recounts with RefreshList raised.
            payTypeDetail.ChangeSelection();
            RecalculateTotalAmount(true);
        }

        /// <summary>
        /// Отримання форми LiqPay для оплати ЖКП
        /// </summary>
        private async Task Pay()
        {
            // The bill holds one apartment whose type details are the pay items of the rows; rows
            // whose GetPayItem returns null are left out.
            var bill = new Bill
            {
                Apartments = new List<BillApartment>
                {
                    new BillApartment
                    {
                        Id = _apartmentId,
                        TypeDetails = ItemsSource
                            .Select(x => x.GetPayItem())
                            .Where(x => x != null)
                            .ToList()
                    }
                }
            };

            var liqPayResult = await _paymentService.PerformPayment(_associationId, bill);

            // A failed payment request shows the localized error for its ErrorKey; a successful
            // one with no result ends silently.
            if (!liqPayResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(liqPayResult.ErrorKey);
                return;
            }

            var liqPayAcquire = liqPayResult.Result;

            if (liqPayAcquire == null)
            {
                return;
            }

            // For a demo association the user must confirm first. The payment request has already
            // returned its link by then, and declining only skips opening the form.
            if (_userAddressService.GetAssociation(_associationId).Demo)
            {
                if (!await UserInteractionService.ConfirmAsync(GetText("Utilities.Payment.Demo.Alert"), "", GetText("PayString"), GetText("CancelString")))
                {
                    return;
                }
            }

            // The static flag is set to false before the form opens, so it is in place while the
            // LiqPay page runs.
            LiqPayRedirectHelper.PayFromMultipleApartments = false;

            // LiqPayWebViewModel receives only the link string from the result.
            await NavigationService.Navigate<LiqPayWebViewModel, ViewModelParameter>(new ViewModelParameter(liqPayAcquire.Link));
        }

        /// <summary>
        /// Перевірка, чи можна оплатити обрані ЖКП
        /// </summary>
        /// <returns></returns>
        private async Task<bool> PayPreCheck()
        {
            // A null list, or one where every row is Unselected, shows the no-selection alert and
            // blocks payment; an empty list counts too, since All is true for it.
            if (ItemsSource == null || ItemsSource.All(x => x.Selection == SelectType.Unselected))
            {
                await AsyncAlertFromResources("Payment.UtilitiesNotSelected");
                return false;
            }

            // Totals below 1 are refused, so 0.5 fails while 1 passes.
            if (TotalAmount < 1)
            {
                await AsyncAlertFromResources("Payment.TotalAmountError");
                return false;
            }

            return true;
        }

        #endregion
    }
}
