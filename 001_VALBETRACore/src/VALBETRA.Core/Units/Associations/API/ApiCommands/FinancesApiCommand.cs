/*
 * Names eight finance requests; seven share a name with IFinancesApiService methods, while
 * GetCommonReport has no same-named method.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum FinancesApiCommand
    {
        GetCommonReport,

        GetDebtorsList,

        GetExpenseReport,

        GetExpenseReportByFlowsItems,

        GetIncomeReport,

        GetIncomeReportByFlowsItems,

        GetTransactionDetails,

        GetTransactionDetailsByTaxSalary
    }
}
