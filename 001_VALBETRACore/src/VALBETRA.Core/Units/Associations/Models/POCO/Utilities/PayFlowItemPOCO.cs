/*
 * Models a single payable flow item inside a pay type, with a selection flag and an editable
 * amount. The CustomAmountString setter normalizes user text, parses it into CustomAmount and
 * publishes a BillRecalculateMessage. That includes the constructor's initial assignment.
 * SelectCommand toggles IsSelected and publishes the same message with true instead of false.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Associations.Enums.Payments;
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
    public class PayFlowItemPOCO : MvxNotifyPropertyChanged
    {
        private string _customAmountString;
        private bool _isSelected;
        private MvxCommand _selectCommand;

        public PayFlowItemPOCO()
        {
        }

        public PayFlowItemPOCO(BillFlowItemDetail billFlowItemDetail)
        {
            Id = billFlowItemDetail.Id;
            Amount = billFlowItemDetail.Amount;
            // A negative Amount pre-fills its absolute value, and anything else pre-fills "0".
            // Because the assignment goes through the setter, a recalculation message is published
            // during construction.
            CustomAmountString = Amount < 0 ? Math.Abs(Amount).DoubleToDecimalStringComma() : "0";
            Name = billFlowItemDetail.Name;
            // An item without payment systems cannot be paid and always starts unselected.
            CanPay = !billFlowItemDetail.PaymentSystems.IsNullOrEmpty();
            
            if (!CanPay)
            {
                return;
            }
            // Assigned to the field directly, so no change notification is raised; a negative
            // amount starts selected.
            _isSelected = Amount < 0;
        }
        
        public string Id { get; set; }

        public double Amount { get; set; }

        public string Name { get; set; }

        public double CustomAmount { get; set; }
        
        public bool CanPay { get; set; }

        public string CustomAmountString
        {
            get => _customAmountString;
            set
            {
                // Leading zeros are stripped only from whole numbers. "007" becomes "7", and "0"
                // becomes empty, which the next check turns back into "0"; "0.5" is kept as is.
                if (value is not null && !value.Contains(',') && !value.Contains('.'))
                {
                    value = value.TrimStart('0');
                }
                
                // Blank input resets CustomAmount to 0, still publishes a recalculation, and shows
                // "0".
                if (string.IsNullOrWhiteSpace(value))
                {
                    CustomAmount = 0;
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, false));
                    value = "0";
            
                    _customAmountString = value;
                    RaisePropertyChanged();
                    return;
                }

                // Spaces are removed and a comma becomes the decimal point, so "1 234,5" is stored
                // and parsed with the invariant culture as 1234.5.
                value = value.Replace(" ", "").Replace(',', '.');
                _customAmountString = value;
                RaisePropertyChanged();

                if (string.IsNullOrWhiteSpace(CustomAmountString))
                {
                    return;
                }

                // Text that cannot be parsed stays visible as typed, while CustomAmount drops to
                // 0.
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
        
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// JsonIgnore keeps the command out of Newtonsoft.Json serialization.
        /// </summary>
        [JsonIgnore]
        public IMvxCommand SelectCommand => _selectCommand ??= new MvxCommand(() =>
        {
            if (!CanPay)
            {
                return;
            }
            IsSelected = !IsSelected;
            
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new BillRecalculateMessage(this, true));
        });
    }
}
