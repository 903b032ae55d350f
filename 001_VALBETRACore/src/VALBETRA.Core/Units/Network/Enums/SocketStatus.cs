/*
 * Socket states from Disconnected as 0 to ReconnectFailed as 4, so a default value reads as
 * Disconnected.
 */
namespace VALBETRA.Core.Units.Network.Enums
{
    public enum SocketStatus
    {
        Disconnected,

        Disconnecting,

        Connecting,

        Connected,

        ReconnectFailed
    }
}
