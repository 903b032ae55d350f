namespace VALBETRA.Core.Units.Associations.Enums
{
    /// <summary>
    /// The sections of an association; the name is also the key of the server's empty-screen texts.
    /// </summary>
    public enum AssociationInfoType
    {
        Tenants,
        GoverningBody,
        Neighborhood,
        InfoDesk,
        Tariff,
        Counters,
        UtilitiesOnline,
        BillOperations,
        Finances,
        FinancesCashFlowReport,
        FinancesDebtorsReport,
        Documents,
        CustomerService,
        Meetings
    }
}
