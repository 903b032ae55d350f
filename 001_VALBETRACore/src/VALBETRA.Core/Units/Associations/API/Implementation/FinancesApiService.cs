using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Finances;
using VALBETRA.Core.Units.Associations.Enums.Finances;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    /// <summary>
    /// Client for the Accounting API. Report calls POST the date range in a GetReportData body and
    /// put the ids in the URL. Lookups by id and the debtors list use GET.
    /// </summary>
    public class FinancesApiService : IFinancesApiService
    {
        /// <summary>
        /// a private instance of the <see cref="IPrivateRestApiService"/>
        /// </summary>
        private readonly IPrivateRestApiService _restAttemptService;

        /// <summary>
        /// Constructor function
        /// </summary>
        /// <param name="restAttemptService"></param>
        public FinancesApiService(IPrivateRestApiService restAttemptService)
        {
            // Stored without a null check; a null service only fails when a method is first
            // called.
            _restAttemptService = restAttemptService;
        }

        /// <summary>
        /// Read financial report API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="buildingId">Buidling id</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="FinancesReport"/> instance
        /// </returns>
        public Task<TryApiResult<FinancesReport>> GetFinancialReport
            (string associationId, string buildingId, DateTime startDate, DateTime? endDate = null)
        {
            // A null endDate is passed unchanged into GetReportData. The association and building
            // ids follow in the URL, in that order.
            return _restAttemptService.TryPostAsync<GetReportData, FinancesReport>(new GetReportData(startDate, endDate),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetCommonReport, associationId, buildingId), string.Empty);
        }

        /// <summary>
        /// Read expense report API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="buildingId">Building id</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="DetailedReport"/> instance
        /// </returns>
        public Task<TryApiResult<DetailedReport>> GetExpenseReport
            (string associationId, string buildingId, DateTime startDate, DateTime? endDate = null)
        {
            // Same body and URL shape as GetFinancialReport, but with the GetExpenseReport command
            // and a DetailedReport result.
            return _restAttemptService.TryPostAsync<GetReportData, DetailedReport>(new GetReportData(startDate, endDate),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetExpenseReport, associationId, buildingId), string.Empty);
        }

        /// <summary>
        /// Read income report API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="buildingId">Building id</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="DetailedReport"/> instance
        /// </returns>
        public Task<TryApiResult<DetailedReport>> GetIncomeReport
            (string associationId, string buildingId, DateTime startDate, DateTime? endDate = null)
        {
            // Mirrors GetExpenseReport, except for the GetIncomeReport command.
            return _restAttemptService.TryPostAsync<GetReportData, DetailedReport>(new GetReportData(startDate, endDate),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetIncomeReport, associationId, buildingId), string.Empty);
        }

        /// <summary>
        /// Read expense report by flowsItems API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="buildingId">Building id</param>
        /// <param name="flowItemId">FlowItems id</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <param name="page">Page in result pageable response</param>
        /// <param name="count">Count items in result pageable response</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="DetailedReportPageableResponse"/> instance
        /// </returns>
        public Task<TryApiResult<DetailedReportPageableResponse>> GetExpenseReportByFlowsItems
            (string associationId, string flowItemId, string buildingId, DateTime startDate, DateTime? endDate = null, int page = 0, int count = 20)
        {
            // The signature order is associationId, flowItemId, buildingId, and the URL is built
            // in that same order. The parameter docs list buildingId before flowItemId. All three
            // are strings, so swapped positional arguments still compile and send the ids to the
            // wrong URL slots.
            return _restAttemptService.TryPostAsync<GetReportData, DetailedReportPageableResponse>(new GetReportData(startDate, endDate),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetExpenseReportByFlowsItems, associationId, flowItemId, buildingId, page, count), string.Empty);
        }

        /// <summary>
        /// Read income report by flowsItems API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="buildingId">Building id</param>
        /// <param name="flowItemId">FlowItems id</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <param name="page">Page in result pageable response</param>
        /// <param name="count">Count items in result pageable response</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="DetailedReportPageableResponse"/> instance
        /// </returns>
        public Task<TryApiResult<DetailedReportPageableResponse>> GetIncomeReportByFlowsItems
            (string associationId, string flowItemId, string buildingId, DateTime startDate, DateTime? endDate = null, int page = 0, int count = 20)
        {
            // Same argument order and shape as GetExpenseReportByFlowsItems; only the command
            // differs. Paging is appended after the ids, defaulting to page 0 with 20 items.
            return _restAttemptService.TryPostAsync<GetReportData, DetailedReportPageableResponse>(new GetReportData(startDate, endDate),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetIncomeReportByFlowsItems, associationId, flowItemId, buildingId, page, count), string.Empty);
        }

        /// <summary>
        /// Read debtors list API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="sort">Sorted by</param>
        /// <param name="buildingId">Building id</param>
        /// <param name="page">Page in result pageable response</param>
        /// <param name="count">Count items in result pageable response</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="PageableResponse{TResult}"/> with <see cref="Debtor"/> instances
        /// </returns>
        public Task<TryApiResult<PageableResponse<Debtor>>> GetDebtorsList
            (string associationId, DebtorsSortingType sort, string buildingId, int page = 0, int count = 20)
        {
            // The sort value goes into the URL as its enum member name via Enum.GetName, between
            // associationId and buildingId. Renaming a DebtorsSortingType member changes the
            // request, and an undefined value yields null.
            return _restAttemptService.TryGetAsync<PageableResponse<Debtor>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetDebtorsList, associationId, Enum.GetName(typeof(DebtorsSortingType), sort), buildingId, page, count), string.Empty);
        }

        /// <summary>
        /// Read transaction details by type API method
        /// </summary>
        /// <param name="transactionId">Transaction id</param>
        /// <param name="flowItemId">FLow item id</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="TransactionDetails"/> instance
        /// </returns>
        public Task<TryApiResult<TransactionDetails>> GetTransactionDetails(string transactionId, string flowItemId)
        {
            // Both ids are path arguments in the order transactionId, flowItemId. There is no
            // body.
            return _restAttemptService.TryGetAsync<TransactionDetails>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetTransactionDetails, transactionId, flowItemId), string.Empty);
        }

        /// <summary>
        /// Read transaction details by type API method
        /// </summary>
        /// <param name="transactionId">Transaction id</param>
        /// <returns>
        /// <see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with
        /// <see cref="TransactionDetailsByTaxSalary"/> instance
        /// </returns>
        public Task<TryApiResult<TransactionDetailsByTaxSalary>> GetTransactionDetailsByTaxSalary(string transactionId)
        {
            // Needs only the transaction id. The result is a TransactionDetailsByTaxSalary rather
            // than TransactionDetails.
            return _restAttemptService.TryGetAsync<TransactionDetailsByTaxSalary>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Accounting, FinancesApiCommand.GetTransactionDetailsByTaxSalary, transactionId), string.Empty);
        }
    }
}
