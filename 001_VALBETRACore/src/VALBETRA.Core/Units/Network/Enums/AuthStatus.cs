/*
 * Authorization states with Authorized as 0, so a default value reads as Authorized.
 */
namespace VALBETRA.Core.Units.Network.Enums
{
    public enum AuthStatus
    {
        Authorized,
        Unauthorized,
        Disconnected,
        DeviceExpired
    }
}
