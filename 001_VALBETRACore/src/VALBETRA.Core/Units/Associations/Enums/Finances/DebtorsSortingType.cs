/*
 * Debtor list orders: by apartment, or by debt descending or ascending.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Finances
{
    public enum DebtorsSortingType
    {
        APARTMENT,
        DEBT_DESC,
        DEBT_ASC,
    }
}
