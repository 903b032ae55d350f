/*
 * Models one utility type on a bill as a selectable payment row. The row is paid as a whole,
 * through one flow item, or through a list of PayFlowItemPOCO children. The constructor decides
 * payability, the initial selection and which of those shapes applies. The Selection and
 * PayFlowItems setters both call SetState, which derives whether the custom-amount field or the
 * child list is shown. ChangeSelection passes a toggle down to the children, and GetPayItem turns
 * the current state into a BillTypeDetail request, or null when nothing is to be paid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Messages.Utilities;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using Extend;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Utilities
{
    public class PayTypeDetailPOCO : MvxNotifyPropertyChanged
    {
        private List<PayFlowItemPOCO> _payFlowItems;
        private bool _showFlowItems;
        private bool _showCustomAmount;
        private string _customAmountString;
        private SelectType _selection;
        private MvxCommand _selectCommand;

        /// <summary>
        /// All fields keep their defaults, except CanPay, which its initializer sets to true.
        /// </summary>
        public PayTypeDetailPOCO()
        {
        }
        
        public PayTypeDetailPOCO(BillTypeDetail billTypeDetail)
        {
            Amount = billTypeDetail.Amount;
            UtilityType = billTypeDetail.Type;
            // Set before Selection, so the setter publishes a recalculation message while the
            // object is still being built; a negative Amount pre-fills its absolute value.
            CustomAmountString = Amount < 0 ? Math.Abs(Amount).DoubleToDecimalStringComma() : "0";
            
            // A null, empty or single-item list is decided by the type's own Amount. Since &&
            // binds tighter than ||, the row is unpayable in two cases: there is no list and the
            // type has no payment systems, or there is exactly one item with no payment systems.
            // An empty but non-null list matches neither case and stays payable.
            if (billTypeDetail.FlowItemDetails == null || billTypeDetail.FlowItemDetails.Count <= 1)
            {
                if (billTypeDetail.FlowItemDetails == null && 
                    billTypeDetail.PaymentSystems.IsNullOrEmpty() ||
                    billTypeDetail.FlowItemDetails != null &&
                    billTypeDetail.FlowItemDetails.Count == 1 && 
                    billTypeDetail.FlowItemDetails.First().PaymentSystems.IsNullOrEmpty())
                {
                    Selection = SelectType.Unselected;
                    CanPay = false;
                }
                else
                {
                    Selection = Amount < 0
                        ? SelectType.Selected
                        : SelectType.Unselected;
                }
            }
            else if (billTypeDetail.FlowItemDetails.All(x => x.Amount < 0))
            {
                Selection = SelectType.Selected;
            }
            else if (billTypeDetail.FlowItemDetails.All(x => x.Amount >= 0))
            {
                Selection = SelectType.Unselected;
            }
            else
            {
                Selection = SelectType.PartiallySelected;
            }

            // A single item collapses into this row: its name and id are taken and PayFlowItems
            // stays null, so GetPayItem treats it as a FlowItemId payment.
            if (billTypeDetail.FlowItemDetails?.Count == 1)
            {
                BillFlowItemDetail flowItem = billTypeDetail.FlowItemDetails.First();
                Name = flowItem.Name;
                FlowItemId = flowItem.Id;
            }
            else
            {
                Name = billTypeDetail.Name;
                // PayFlowItems is null when the type has no flow items. Setting it runs SetState
                // again now that the children exist.
                PayFlowItems = billTypeDetail.FlowItemDetails?.Select(x => new PayFlowItemPOCO(x)).ToList();
            }
        }

        public bool CanPay { get; set; } = true;
        public double Amount { get; set; }
        public string Name { get; set; }
        public string FlowItemId { get; set; }
        public UtilityType UtilityType { get; set; }
        public List<PayFlowItemPOCO> PayFlowItems
        {
            get => _payFlowItems;
            set
            {
                SetProperty(ref _payFlowItems, value);
                SetState();
            }
        }
        
        public bool ShowFlowItems
        {
            get => _showFlowItems;
            set => SetProperty(ref _showFlowItems, value);
        }
        
        public bool ShowCustomAmount
        {
            get => _showCustomAmount;
            set => SetProperty(ref _showCustomAmount, value);
        }
        
        public double CustomAmount { get; set; }

        public string CustomAmountString
        {
            get => _customAmountString;
            set
            {
                // Same normalization as in PayFlowItemPOCO: whole numbers lose leading zeros,
                // blank text becomes "0", spaces are dropped and a comma becomes the decimal point
                // before an invariant-culture parse. A failed parse leaves the text as typed, with
                // CustomAmount set to 0.
                if (value is not null && !value.Contains(',') && !value.Contains('.'))
                {
                    value = value.TrimStart('0');
                }
                
                if (string.IsNullOrWhiteSpace(value))
                {
                    CustomAmount = 0;
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, false));
                    value = "0";
            
                    _customAmountString = value;
                    RaisePropertyChanged();
                    return;
                }

                value = value.Replace(" ", "").Replace(',', '.');
                _customAmountString = value;
                RaisePropertyChanged();

                if (string.IsNullOrWhiteSpace(CustomAmountString))
                {
                    return;
                }

                if (!double.TryParse(_customAmountString, NumberStyles.Any, CultureInfo.InvariantCulture,
                    out double amount))
                {
                    CustomAmount = 0;
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, false));
                    return;
                }

                CustomAmount = amount;
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, false));
            }
        }

        public SelectType Selection
        {
            get => _selection;
            set
            {
                // SetState runs on every assignment, even when the value is unchanged.
                SetProperty(ref _selection, value);
                SetState();
            }
        }
        
        [JsonIgnore]
        public IMvxCommand SelectCommand => _selectCommand ??= new MvxCommand(() =>
        {
            // Unpayable rows ignore the command, so neither they nor their children change.
            if (!CanPay)
            {
                return;
            }
            ChangeSelection();
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, true));
        });

        /// <summary>
        /// Unselected or PartiallySelected moves to Selected and selects only the children that can
        /// pay. Selected moves to Unselected and clears every child, payable or not. The children
        /// publish no recalculation message here.
        /// </summary>
        public void ChangeSelection()
        {
            if (Selection == SelectType.Unselected || Selection == SelectType.PartiallySelected)
            {
                PayFlowItems
                    ?.Where(x => x.CanPay)
                    .ForEach(x => x.IsSelected = true);
                    
                Selection = SelectType.Selected;
            }
            else
            {
                PayFlowItems
                    ?.ForEach(x => x.IsSelected = false);
                    
                Selection = SelectType.Unselected;
            }
        }

        /// <summary>
        /// With children, the custom amount is hidden, and the child list is shown while the row is
        /// Selected or PartiallySelected. Without children, the custom amount is shown in those
        /// same states and the list stays hidden. An empty list counts as no children.
        /// </summary>
        void SetState()
        {
            if (PayFlowItems?.Count > 0)
            {
                ShowCustomAmount = false;
            }
            else
            {
                if (Selection == SelectType.Selected || Selection == SelectType.PartiallySelected)
                {
                    ShowCustomAmount = true;
                }
                else
                {
                    ShowCustomAmount = false;
                }
            }

            if (PayFlowItems?.Count > 0)
            {
                if (Selection == SelectType.Selected || Selection == SelectType.PartiallySelected)
                {
                    ShowFlowItems = true;
                }
                else
                {
                    ShowFlowItems = false;
                }
            }
            else
            {
                ShowFlowItems = false;
            }
        }

        public BillTypeDetail GetPayItem()
        {
            if (Selection == SelectType.Unselected)
            {
                return null;
            }
            // A whole-type payment sends only the type and CustomAmount, and returns null when
            // that amount is not positive.
            if (PayFlowItems == null && FlowItemId.IsNullOrEmpty())
            {
                return CustomAmount <= 0
                    ? null
                    : new BillTypeDetail
                    {
                        Amount = CustomAmount,
                        Type = UtilityType
                    };
            }
            
            // A single-item row sends the stored FlowItemId with CustomAmount as its amount.
            if (!FlowItemId.IsNullOrEmpty())
            {
                return CustomAmount <= 0
                    ? null
                    : new BillTypeDetail
                    {
                        Type = UtilityType,
                        FlowItemDetails = new List<BillFlowItemDetail>
                        {
                            new()
                            {
                                Id = FlowItemId,
                                Amount = CustomAmount
                            }
                        }
                    };
            }
            
            // The checks run against all children, selected or not. The row is skipped when no
            // child is selected or when the CustomAmount total is not positive. Otherwise only
            // selected children with a positive amount are sent. For example, A selected at 10, B
            // unselected at 5 and C selected at 0 sum to 15 and yield just A with 10. An empty
            // list has no selected child, so it returns null.
            return PayFlowItems == null || PayFlowItems.All(x => !x.IsSelected) ||
                   PayFlowItems.Sum(x => x.CustomAmount) <= 0
                ? null
                : new BillTypeDetail
                {
                    Type = UtilityType,
                    FlowItemDetails = PayFlowItems
                        .Where(x => x.IsSelected && x.CustomAmount > 0)
                        .Select(x => new BillFlowItemDetail
                        {
                            Id = x.Id,
                            Amount = x.CustomAmount
                        })
                        .ToList()
                };
        }
    }
}
