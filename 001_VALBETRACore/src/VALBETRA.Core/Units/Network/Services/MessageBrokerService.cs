/*
 * Turns a raw JSON message into SocketResponseData and passes it to each registered observer in
 * turn, synchronously on the caller's thread.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Network.Services
{
    internal class MessageBrokerService : IMessageBrokerService, INotificationObservableService
    {
        /// <summary>
        /// A HashSet, so registering the same observer twice still delivers once; delivery order is
        /// not defined.
        /// </summary>
        private readonly HashSet<INotificationObserver> _observers = new HashSet<INotificationObserver>();

        public void ProcessMessage(string message)
        {
            var messageObject = DeserializeObject(message);
            // Null comes back when JSON parsing fails (logged in DeserializeObject) or the text is
            // the JSON literal null; observers are then not called.
            if (messageObject == null)
            {
                return;
            }

            foreach (var observer in _observers)
            {
                observer.MessageReceived(messageObject);
            }
        }

        private SocketResponseData DeserializeObject(string message)
        {
            try
            {
                return JsonConvert.DeserializeObject<SocketResponseData>(message);
            }
            catch (Exception e)
            {
                var logger = Mvx.IoCProvider.Resolve<ILogger<MessageBrokerService>>();
                logger.LogWarning(e, nameof(DeserializeObject));
                return null;
            }
        }

        public void SetObserver(INotificationObserver observer)
        {
            _observers.Add(observer);
        }

        public void RemoveObserver(INotificationObserver observer)
        {
            _observers.Remove(observer);
        }
    }
}
