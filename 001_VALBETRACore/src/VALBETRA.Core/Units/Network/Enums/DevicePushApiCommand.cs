namespace VALBETRA.Core.Units.Network.Enums
{
    public enum DevicePushApiCommand
    {
        RegisterDevice
    }
}
