/*
 * Internal read-only contract exposing the current AuthStatus from the network enums.
 */
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Common.Interfaces
{
    internal interface IApplicationAuthorizationStatusService
    {
        AuthStatus Status { get; }
    }
}
