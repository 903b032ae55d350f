namespace VALBETRA.Core.Units.Network.Enums
{
    public enum TokenApiCommand
    {
        RefreshToken
    }
}
