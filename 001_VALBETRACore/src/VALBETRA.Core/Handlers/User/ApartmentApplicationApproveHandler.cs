/*
 * Apartment application approval: only reloads the apartments, as ApartmentsChangedHandler does.
 */
namespace VALBETRA.Core.Handlers.User
{
    public class ApartmentApplicationApproveHandler : ApartmentsChangedHandler
    {
    }
}
