/*
 * Reads an association's finance reports for a building over a date range: a summary, expense and
 * income reports, the same reports by flow item, debtors, and single transactions. endDate is
 * optional and defaults to null; the flow-item and debtor lists are paged, page 0 of 20 by
 * default.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums.Finances;
using VALBETRA.Core.Units.Associations.Models.Finances;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IFinancesApiService
    {
        Task<TryApiResult<FinancesReport>> GetFinancialReport
            (string associationId, string buildingId, DateTime startDate, DateTime? endDate = null);

        Task<TryApiResult<DetailedReport>> GetExpenseReport
            (string associationId, string buildingId, DateTime startDate, DateTime? endDate = null);

        Task<TryApiResult<DetailedReport>> GetIncomeReport
            (string associationId, string buildingId, DateTime startDate, DateTime? endDate = null);

        /// <summary>
        /// flowItemId narrows the report to one flow item, and the result comes back paged.
        /// </summary>
        Task<TryApiResult<DetailedReportPageableResponse>> GetExpenseReportByFlowsItems
            (string associationId, string flowItemId, string buildingId, DateTime startDate, DateTime? endDate = null, int page = 0, int count = 20);

        Task<TryApiResult<DetailedReportPageableResponse>> GetIncomeReportByFlowsItems
            (string associationId, string flowItemId, string buildingId, DateTime startDate, DateTime? endDate = null, int page = 0, int count = 20);

        Task<TryApiResult<PageableResponse<Debtor>>> GetDebtorsList
            (string associationId, DebtorsSortingType sort, string buildingId, int page = 0, int count = 20);

        /// <summary>
        /// Transaction details need both the transaction and the flow item id; the tax-and-salary
        /// variant needs only the transaction id.
        /// </summary>
        Task<TryApiResult<TransactionDetails>> GetTransactionDetails(string transactionId, string flowItemId);

        Task<TryApiResult<TransactionDetailsByTaxSalary>> GetTransactionDetailsByTaxSalary(string transactionId);
    }
}
