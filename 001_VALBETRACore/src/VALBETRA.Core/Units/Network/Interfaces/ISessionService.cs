/*
 * Holds a settable temporary JWToken and a Reset method with no arguments or result.
 */
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface ISessionService
    {
        JWToken TempToken { get; set; }

        void Reset();
    }
}
