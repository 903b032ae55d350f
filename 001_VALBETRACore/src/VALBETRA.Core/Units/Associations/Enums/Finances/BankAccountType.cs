namespace VALBETRA.Core.Units.Associations.Enums.Finances
{
    /// <summary>
    /// Типы банковских счетов (обновляется)
    /// </summary>
    public enum BankAccountType
    {
        /// <summary>
        /// Текущий счет
        /// </summary>
        CURRENT,
        /// <summary>
        /// Депозитный счет
        /// </summary>
        DEPOSIT,
        /// <summary>
        /// Кредитный счет
        /// </summary>
        CREDIT,
        /// <summary>
        /// Бюджетный счет
        /// </summary>
        BUDGET
    }
}
