/*
 * Turns paper receipt printing on or off for one apartment or for a whole association.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    public interface IReceiptOperationService
    {
        Task<bool> PrintPaperReceipt(string apartmentId, bool enable);
        Task<bool> PrintPaperReceiptForAll(string associationId, bool enable);
    }
}
