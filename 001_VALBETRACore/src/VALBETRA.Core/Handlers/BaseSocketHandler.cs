using System.Threading.Tasks;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Handlers
{
    /// <summary>
    /// Handles one kind of web socket notification; App registers each handler under its notification name.
    /// </summary>
    public abstract class BaseSocketHandler
    {
        public abstract Task HandleMessageAsync(SocketResponseData messageData);
    }
}
