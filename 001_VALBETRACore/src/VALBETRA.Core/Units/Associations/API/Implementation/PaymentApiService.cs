/*
 * Calls the Accrual API for bills, bill operations, payment and accrual details, and paper-receipt
 * settings. Each method builds a URL from ApiType.Accrual and a PaymentsApiCommand with
 * ServerUrlFactory.CreatePrivateRestUrl, then returns the injected service's task. Only
 * PerformPayment sends a body; the other methods pass every argument as a query value.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Utilities;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class PaymentApiService : IPaymentApiService
    {
        private readonly IPrivateRestApiService _restAttemptService;

        public PaymentApiService(IPrivateRestApiService restAttemptService)
        {
            _restAttemptService = restAttemptService;
        }

        /// <summary>
        /// Although the command name is plural, the reply is read as a single Bill, the same type
        /// PerformPayment posts.
        /// </summary>
        public Task<TryApiResult<Bill>> GetBills(string associationId)
        {
            return _restAttemptService.TryGetAsync<Bill>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                PaymentsApiCommand.GetBills,
                queryParams: new object[]
                {
                    associationId
                }));
        }

        public Task<TryApiResult<PageableResponse<BillOperation>>> GetBillOperations(string associationId,
            string apartmentId, UtilityType? billType = null, string flowItemId = null, int page = 0, int count = 20)
        {
            // All six values go in this fixed order whether or not they are set. With the
            // defaults, billType and flowItemId enter the array as null and are followed by page 0
            // and count 20, so a call with only the two ids still fills every slot.
            return _restAttemptService.TryGetAsync<PageableResponse<BillOperation>>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                PaymentsApiCommand.GetBillOperations,
                queryParams: new object[]
                {
                    associationId, 
                    apartmentId, 
                    billType,
                    flowItemId,
                    page, 
                    count
                }));
        }
        
        public Task<TryApiResult<PerformPaymentResponse>> PerformPayment(string associationId,
            Bill bill)
        {
            // The Bill is the POST body, and only the association id goes into the URL.
            return _restAttemptService.TryPostAsync<Bill, PerformPaymentResponse>(
                bill,
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.Accrual,
                    PaymentsApiCommand.PerformPayment,
                    queryParams: new object[]
                    {
                        associationId
                    }));
        }

        /// <summary>
        /// GetPaymentDetails and GetAccrualDetails take the same apartment-id-then-document-id pair
        /// and differ only in command and reply type.
        /// </summary>
        public Task<TryApiResult<PaymentDetails>> GetPaymentDetails(string apartmentId, string documentId)
        {
            return _restAttemptService.TryGetAsync<PaymentDetails>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                PaymentsApiCommand.GetPaymentDetails,
                queryParams: new object[]
                {
                    apartmentId,
                    documentId
                }));
        }

        public Task<TryApiResult<AccrualDetails>> GetAccrualDetails(string apartmentId, string documentId)
        {
            return _restAttemptService.TryGetAsync<AccrualDetails>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                PaymentsApiCommand.GetAccrualDetails,
                queryParams: new object[]
                {
                    apartmentId,
                    documentId
                }));
        }

        /// <summary>
        /// The bool is boxed into the array as it is, so how true and false appear in the URL
        /// depends on the factory's formatting. The reply is object, and PrintPaperReceiptForAll
        /// does the same for a whole association.
        /// </summary>
        public Task<TryApiResult<object>> PrintPaperReceipt(string apartmentId, bool enable)
        {
            return _restAttemptService.TryGetAsync<object>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                PaymentsApiCommand.PrintPaperReceipt,
                queryParams: new object[]
                {
                    apartmentId,
                    enable,
                }));
        }
        
        public Task<TryApiResult<object>> PrintPaperReceiptForAll(string associationId, bool enable)
        {
            return _restAttemptService.TryGetAsync<object>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                PaymentsApiCommand.PrintPaperReceiptForAll,
                queryParams: new object[]
                {
                    associationId,
                    enable,
                }));
        }
    }
}
