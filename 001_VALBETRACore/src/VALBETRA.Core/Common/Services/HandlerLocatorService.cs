/*
 * Maps command strings to registered socket handlers held in a dictionary and looks up the handler
 * for a command.
 */
namespace VALBETRA.Core.Common.Services
{
	using System;
	using System.Collections.Generic;
	using VALBETRA.Core.Common.Interfaces;
	using VALBETRA.Core.Handlers;

	internal class HandlerLocatorService : IHandlerLocatorService
	{
		private readonly IDictionary<string, BaseSocketHandler> _internalHandlers = new Dictionary<string, BaseSocketHandler>();

		public void RegisterHandler<THandler>(string command, THandler handler)
			where THandler : BaseSocketHandler
		{
			// The first registration wins. A later handler for the same command is ignored without
			// any error.
			if (!_internalHandlers.ContainsKey(command))
			{
				_internalHandlers.Add(command, handler);
			}
		}

		public BaseSocketHandler Resolve(string command)
		{
			try
			{
				// For a command with no registered handler, TryGetValue leaves socketHandler null,
				// so null is returned.
				_internalHandlers.TryGetValue(command, out var socketHandler);

				return socketHandler;
			}
			catch (KeyNotFoundException)
			{
				throw new Exception(command);
			}
		}
	}
}
