/*
 * Holds settable authorized and welcome-viewed flags, plus LogOut.
 */
namespace VALBETRA.Core.Units.Authorization.Interfaces
{
    public interface IAuthorizationService
    {
        bool IsAutorized { get; set; }
        bool IsWelcomeViewed { get; set; }

        void LogOut();
    }
}
