namespace VALBETRA.Core.Units.Network.Interfaces
{
    /// <summary>
    /// Hands each socket message to the handler registered under its type.
    /// </summary>
    public interface IResponseHandlerHubService
    {
    }
}
