/*
 * Summary finances report from JSON: balance, income, expense and debt, a details flag for each of
 * the last three, account lines and the buildings the report can cover.
 */
using VALBETRA.Core.Common.Models;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class FinancesReport
    {
        /// <summary>
        /// The four amounts are nullable, so a missing value stays null and can be told apart from
        /// zero.
        /// </summary>
        [JsonProperty(PropertyName = "moneyAccountsBalance")]
        public double? Balance { get; set; }

        [JsonProperty(PropertyName = "income")]
        public double? Income { get; set; }

        /// <summary>
        /// Each details flag defaults to false when its key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "incomeDetailsAvailable")]
        public bool IncomeDetailsAvailable { get; set; }

        [JsonProperty(PropertyName = "expense")]
        public double? Expense { get; set; }

        [JsonProperty(PropertyName = "expenseDetailsAvailable")]
        public bool ExpenseDetailsAvailable { get; set; }

        [JsonProperty(PropertyName = "debt")]
        public double? Debt { get; set; }

        [JsonProperty(PropertyName = "debtDetailsAvailable")]
        public bool DebtDetailsAvailable { get; set; }

        [JsonProperty(PropertyName = "moneyAccountsDetails")]
        public List<AccountDetail> MoneyAccountDetails { get; set; }

        /// <summary>
        /// Buildings are given as id and name pairs.
        /// </summary>
        [JsonProperty(PropertyName = "availableBuildings")]
        public List<IdNameObject> AvailableBuildings { get; set; }
    }
}
