/*
 * Takes a raw string message and returns nothing, synchronously.
 */
namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface IMessageBrokerService
    {
        void ProcessMessage(string message);
    }
}
