/*
 * Names nine payment requests; seven match IPaymentApiService methods, while GetApartmentReceipt
 * and GetAssociationReceipt have no method there.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum PaymentsApiCommand
    {
        GetAccrualDetails,

        GetApartmentReceipt,

        GetAssociationReceipt,

        GetBillOperations,

        GetBills,

        GetPaymentDetails,

        PerformPayment,

        PrintPaperReceipt,

        PrintPaperReceiptForAll
    }
}
