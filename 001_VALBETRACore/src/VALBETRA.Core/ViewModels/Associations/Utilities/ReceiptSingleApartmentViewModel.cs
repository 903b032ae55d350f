/*
 * Shows the receipt for one apartment and lets the user switch paper receipt printing for it on
 * the server. Prepare reads an ApartmentPrintPaperReceipt parameter into the apartment id, the
 * current print flag and the receipt name. It must run before the command or the switch is used,
 * since both send that apartment id. GetApartmentReceiptCommand builds a private accrual URL for
 * the apartment, downloads the file and opens it. Setting PrintPaperReceipt sends the new value
 * and rolls the switch back if the server call does not succeed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.API;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    public class ReceiptSingleApartmentViewModel : BaseViewModel
    {
        private readonly IOpenFileService _openFileService;
        private readonly IDownloadFileService _downloadFileService;
        private readonly IReceiptOperationService _receiptOperationService;

        private string _apartmentId;
        private bool _printPaperReceipt;

        public ReceiptSingleApartmentViewModel(IOpenFileService openFileService,
            IDownloadFileService downloadFileService,
            IReceiptOperationService receiptOperationService)
        {
            _openFileService = openFileService;
            _downloadFileService = downloadFileService;
            _receiptOperationService = receiptOperationService;

            // The wrapper gets the download routine, no second callback, and
            // GetApartmentReceiptError, which only shows the generic FailedGetFile alert.
            GetApartmentReceiptCommand =
                ServerCommandWrapperService.GetWithBusyCommand(GetApartmentReceipt, null, GetApartmentReceiptError);
        }

        public ICommand GetApartmentReceiptCommand { get; }
        
        public string ReceiptName { get; set; }

        public bool PrintPaperReceipt
        {
            get => _printPaperReceipt;
            set
            {
                this.SetProperty(ref _printPaperReceipt, value);
                // The switch value is stored first and then reported to the server;
                // ChangePrintPaperReceipt undoes it if that report fails.
                ChangePrintPaperReceipt(value);
            }
        }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<ApartmentPrintPaperReceipt>();

            // The field is written directly, not through PrintPaperReceipt, so loading the initial
            // value does not send a change to the server.
            _printPaperReceipt = param.PrintPaperReceipt;
            _apartmentId = param.ApartmentId;
            ReceiptName = param.ReceiptName;
        }
        
        private async void ChangePrintPaperReceipt(bool enable)
        {
            var operationSucceeded = false;
            
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                operationSucceeded = await _receiptOperationService.PrintPaperReceipt(_apartmentId, enable);
            });

            // On failure the field is set back to the opposite of the requested value and the
            // change is raised, so a switch turned on shows off again.
            if (!operationSucceeded)
            {
                _printPaperReceipt = !enable;
                await RaisePropertyChanged(nameof(PrintPaperReceipt));
            }
        }

        private async Task<bool> GetApartmentReceipt()
        {
            var apiGetFileUrl =
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accrual, PaymentsApiCommand.GetApartmentReceipt,
                    _apartmentId);
                
            // The local name is the apartment id followed by the current time in UTC milliseconds,
            // for example apartment A7 at 123 gives A7123, so downloads made at different
            // milliseconds get different names.
            var result = await _downloadFileService.TryCheckFileAndDownload(apiGetFileUrl,
                $"{_apartmentId}{DateConvertor.DateTimeInUtcMilliseconds(DateTime.Now)}", isPrivateFile: true);
                
            if (!result.OperationSucceeded)
            {
                // A failed download that carries a message shows it as a resource alert and still
                // returns true; false is returned only when no message came back.
                if (!string.IsNullOrEmpty(result.Result))
                {
                    await AsyncAlertFromResources(result.Result);
                    
                    return true;
                }

                return false;
            }
            
            _openFileService.OpenFile(result.Result,
                $"{_apartmentId}{DateConvertor.DateTimeInUtcMilliseconds(DateTime.Now)}");

            return true;
        }

        private async Task GetApartmentReceiptError()
        {
            await AsyncAlertFromResources("FailedGetFile");
        }
    }
}
