/*
 * Lets the user adjust which pay type details of one apartment are included, keeping a live total
 * of the selected ones. Tapping an item toggles it and recalculates, and a BillRecalculateMessage
 * triggers the same recalculation. Save closes the screen and hands the whole item list back to
 * the caller as the result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class PayMultipleApartmentsConfirmViewModel : BaseListViewModel
    {
        private bool _refreshList;
        private double _amountToPay;

        public PayMultipleApartmentsConfirmViewModel()
        {
                // The multi-apartment screen also subscribes to this message, so one message
                // recalculates both totals.
                Subscriptions.Add(Messenger.Subscribe<BillRecalculateMessage>(msg =>
                {
                        RecalculateTotalAmount(msg.RefreshList);
                }));

                SaveCommand = ServerCommandWrapperService.GetParallelCommand(Save);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
                base.Prepare(parameter);

                // The list arrives serialized in the parameter. ManagedItemsSource relies on
                // ItemsSource really being a List, since its "as" cast yields null otherwise.
                ItemsSource = parameter.Deserialize<List<PayTypeDetailPOCO>>();
                RecalculateTotalAmount(false);
        }

        public List<PayTypeDetailPOCO> ManagedItemsSource => ItemsSource as List<PayTypeDetailPOCO>;

        public bool RefreshList
        {
                get => _refreshList;
                set
                {
                        _refreshList = value;
                        RaisePropertyChanged(() => RefreshList);
                }
        }

        public double AmountToPay { get => _amountToPay; set => SetProperty(ref _amountToPay, value); }

        public ICommand SaveCommand { get; }

        private void RecalculateTotalAmount(bool refreshList)
        {
                // RefreshList is only ever set to true here and is never reset in this class.
                if (refreshList)
                {
                        RefreshList = true;
                }

                AmountToPay = ManagedItemsSource.GetPayTypeDetailTotalAmount();
        }

        protected override async Task SelectionChanged(object item)
        {
                // Taps on anything that is not a pay type detail are ignored.
                if (item is not PayTypeDetailPOCO selectedPayTypeDetail)
                {
                        return;
                }

                selectedPayTypeDetail.ChangeSelection();
                RecalculateTotalAmount(true);
        }

        private async Task Save()
        {
                // The result contains every item, unselected ones included. The caller
                // deserializes it and replaces the apartment's details with it.
                var viewModelResult = new ViewModelResult(ItemsSource);
                await NavigationService.Close(this, viewModelResult);
        }
    }
}
