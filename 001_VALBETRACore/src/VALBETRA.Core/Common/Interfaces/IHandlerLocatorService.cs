/*
 * Internal registry keyed by command string: RegisterHandler stores a BaseSocketHandler, Resolve
 * returns the one registered.
 */
using VALBETRA.Core.Handlers;

namespace VALBETRA.Core.Common.Interfaces
{
    internal interface IHandlerLocatorService
    {
        BaseSocketHandler Resolve(string command);
        void RegisterHandler<THandler>(string command, THandler handler)where THandler : BaseSocketHandler;
    }
}
