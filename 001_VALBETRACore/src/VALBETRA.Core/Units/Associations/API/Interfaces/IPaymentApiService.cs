/*
 * Bills and payments for an association: current bills, paged bill operations, paying a bill,
 * details of a payment or accrual document, and paper-receipt settings.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.Utilities;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IPaymentApiService
    {
        Task<TryApiResult<Bill>> GetBills(string associationId);

        /// <summary>
        /// billType and flowItemId are optional filters that default to null; with all defaults the
        /// call asks for page 0 of 20.
        /// </summary>
        Task<TryApiResult<PageableResponse<BillOperation>>> GetBillOperations(string associationId,
            string apartmentId, UtilityType? billType = null, string flowItemId = null, int page = 0, int count = 20);

        Task<TryApiResult<PerformPaymentResponse>> PerformPayment(string associationId, Bill bill);

        Task<TryApiResult<PaymentDetails>> GetPaymentDetails(string apartmentId, string documentId);

        Task<TryApiResult<AccrualDetails>> GetAccrualDetails(string apartmentId, string documentId);

        /// <summary>
        /// The enable flag is set for one apartment here and for a whole association in
        /// PrintPaperReceiptForAll.
        /// </summary>
        Task<TryApiResult<object>> PrintPaperReceipt(string apartmentId, bool enable);

        Task<TryApiResult<object>> PrintPaperReceiptForAll(string associationId, bool enable);
    }
}
