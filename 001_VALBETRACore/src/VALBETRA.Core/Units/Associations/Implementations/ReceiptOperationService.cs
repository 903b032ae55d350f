/*
 * Forwards paper-receipt toggles to the payment API, either for one apartment or for a whole
 * association. The new setting is broadcast through the internal notification hub only after the
 * server accepts it. A failed call returns false and publishes nothing, so subscribers never see a
 * setting the server rejected.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Utilities;

namespace VALBETRA.Core.Units.Associations.Implementations
{
    public class ReceiptOperationService : IReceiptOperationService
    {
        private readonly IPaymentApiService _paymentApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public ReceiptOperationService(
            IPaymentApiService paymentApiService,
            IInternalNotificationHubService internalNotificationHubService)
        {
            _paymentApiService = paymentApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task<bool> PrintPaperReceipt(string apartmentId, bool enable)
        {
            var result = await _paymentApiService.PrintPaperReceipt(apartmentId, enable);
            if (result.OperationSucceeded == false)
            {
                return false;
            }

            // The notification carries the apartment id and the requested flag, so listeners
            // receive the new value directly.
            _internalNotificationHubService.ApartmentPrintReceiptChanged(new ApartmentPrintPaperReceipt()
                {ApartmentId = apartmentId, PrintPaperReceipt = enable});

            return true;
        }

        /// <summary>
        /// Follows the same flow at association scope, and the change is published as one
        /// association-level notification rather than one per apartment.
        /// </summary>
        public async Task<bool> PrintPaperReceiptForAll(string associationId, bool enable)
        {
            var result = await _paymentApiService.PrintPaperReceiptForAll(associationId, enable);
            if (result.OperationSucceeded == false)
            {
                return false;
            }

            _internalNotificationHubService.AssociationPrintReceiptChanged(new AssociationPrintPaperReceipt()
                {AssociationId = associationId, PrintPaperReceipt = enable});
            return true;
        }
    }
}
