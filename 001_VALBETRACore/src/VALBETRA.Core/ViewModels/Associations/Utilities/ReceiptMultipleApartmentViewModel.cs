/*
 * Manages the paper-receipt setting for a bill's apartments and downloads the association's
 * receipt file. One apartment's flag or a single "all" switch can be changed, and each change is
 * sent to the receipt service while every apartment is disabled. The toggle is rolled back if the
 * service reports failure. The IsChanging flag links the two change paths, so flag changes made by
 * one path are not sent again by the per-apartment handler.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Helpers;
using System.Linq;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class ReceiptMultipleApartmentViewModel : BaseViewModel
    {
        private readonly IDownloadFileService _downloadFileService;
        private readonly IOpenFileService _openFileService;
        private readonly IReceiptOperationService _receiptOperationService;
        private string _associationId;
        private bool _printPaperReceipt;

        public ReceiptMultipleApartmentViewModel(IDownloadFileService downloadFileService, IOpenFileService openFileService, IReceiptOperationService receiptOperationService)
        {
            _downloadFileService = downloadFileService;
            _openFileService = openFileService;
            _receiptOperationService = receiptOperationService;

            // GetReceiptError is passed as the command's error handler and shows a generic file
            // failure alert.
            GetReceiptCommand = ServerCommandWrapperService.GetWithBusyCommand(GetReceipt, null, GetReceiptError);
        }
        
        public ICommand GetReceiptCommand { get; }        
        public List<BillApartment> Apartments { get; set; }

        /// <summary>
        /// While this is true, the per-apartment handler ignores PropertyChanged events. That
        /// covers Enabled toggles, rollbacks and the bulk update below.
        /// </summary>
        private bool IsChanging { get; set; }
        public string ReceiptName { get; set; }

        /// <summary>
        /// Setting this property triggers a server call for all apartments. Internal code therefore
        /// writes _printPaperReceipt directly and raises the notification itself, which avoids a
        /// server round trip.
        /// </summary>
        public bool PrintPaperReceipt
        {
            get => _printPaperReceipt;
            set
            {
                SetProperty(ref _printPaperReceipt, value);
                ChangePrintPaperReceiptForAll(value);
            }
        }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var receivedParameter = parameter.Deserialize<UtilitiesApartmentsViewModelParameter>();
            _associationId = receivedParameter.AssociationId;
            Apartments = receivedParameter.Bill.Apartments;
            ReceiptName = receivedParameter.Bill.ReceiptName;
                
            foreach (var apartment in Apartments)
            {
                // The handler reacts to any property change of an apartment, not only its
                // paper-receipt flag. OnDestroy removes these handlers.
                apartment.PropertyChanged += CheckPrintPaperReceipt;
            }

            // The "all" switch is on only if every apartment prints paper receipts. It is written
            // through the field so that Prepare makes no server call.
            _printPaperReceipt = Apartments.All(x => x.PrintPaperReceipt);
            RaisePropertyChanged(() => PrintPaperReceipt);
        }

        /// <summary>
        /// This method is async void because it is an event handler, so its exceptions are not
        /// returned to a caller.
        /// </summary>
        private async void CheckPrintPaperReceipt(object sender, PropertyChangedEventArgs e)
        {
            if (IsChanging) { return; }
            IsChanging = true;

            foreach (var currentApartment in Apartments)
            {
                currentApartment.Enabled = false;
            }

            var changingResult = false;
            // The sender is the apartment whose flag the user changed, and the new value is
            // already set on it.
            var apartment = (BillApartment)sender;
            
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                changingResult = await _receiptOperationService.PrintPaperReceipt(apartment.Id, apartment.PrintPaperReceipt);
            });

            if (!changingResult)
            {
                // On failure the flag is flipped back. The resulting PropertyChanged is ignored
                // because IsChanging is still true.
                apartment.PrintPaperReceipt = !apartment.PrintPaperReceipt;
            }
            else
            {
                // On success the "all" switch is recomputed. For example, turning on the last
                // unchecked apartment makes it true.
                _printPaperReceipt = Apartments.All(x => x.PrintPaperReceipt);
                await RaisePropertyChanged(() => PrintPaperReceipt);
            }

            foreach (var currentApartment in Apartments)
            {
                currentApartment.Enabled = true;
            }

            IsChanging = false;
        }

        private async void ChangePrintPaperReceiptForAll(bool enable)
        {
            IsChanging = true;

            foreach (var apartment in Apartments)
            {
                apartment.Enabled = false;
            }

            var changingResult = false;
            
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                changingResult = await _receiptOperationService.PrintPaperReceiptForAll(_associationId, enable);
            });

            if (!changingResult)
            {
                // On failure the switch returns to its previous value through the field, so no
                // second bulk request is sent.
                _printPaperReceipt = !enable;
                await RaisePropertyChanged(() => PrintPaperReceipt);              
            }
            else
            {
                foreach (var apartment in Apartments)
                {
                    // Each apartment's flag is copied from the switch. Their change events are
                    // ignored while IsChanging is set.
                    apartment.PrintPaperReceipt = enable;
                }
            }

            foreach (var apartment in Apartments)
            {
                apartment.Enabled = true;
            }

            IsChanging = false;
        }

        private async Task<bool> GetReceipt()
        {
            var generatedServerUrl = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accrual, PaymentsApiCommand.GetAssociationReceipt, _associationId);
            // The local file name is the association id followed by the current time in UTC
            // milliseconds.
            var downloadResult = await _downloadFileService.TryCheckFileAndDownload(generatedServerUrl, $"{_associationId}{DateConvertor.DateTimeInUtcMilliseconds(System.DateTime.Now)}");
            
            if (!downloadResult.OperationSucceeded)
            {
                // A failure that carries a resource key is shown and counts as handled by
                // returning true. A failure without a key returns false for the command's error
                // handling.
                if (!string.IsNullOrEmpty(downloadResult.Result))
                {
                    await AsyncAlertFromResources(downloadResult.Result);
                    return true;
                }

                return false;
            }
            
            _openFileService.OpenFile(downloadResult.Result, $"{_associationId}{DateConvertor.DateTimeInUtcMilliseconds(System.DateTime.Now)}");
            return true;
        }

        private async Task GetReceiptError()
        {
            await AsyncAlertFromResources("FailedGetFile");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The handlers added in Prepare are removed here, and this loop expects Prepare to
            // have set Apartments.
            foreach (var apartment in Apartments)
            {
                apartment.PropertyChanged -= CheckPrintPaperReceipt;
            }
        }
    }
}
