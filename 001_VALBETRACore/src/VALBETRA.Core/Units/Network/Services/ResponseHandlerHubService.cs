/*
 * Queues incoming socket responses and processes them one at a time on a single background task
 * that the constructor starts. MessageReceived only enqueues, so the caller never waits on a
 * handler. The consumer takes each item, skips null items and those IsResponse matches, and passes
 * the rest to the handler located for their Type. Stop cancels the consumer but leaves the queue
 * accepting items; Start creates a fresh token and consumer, which then works through the backlog.
 */
using System;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Handlers;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Services
{
    internal class ResponseHandlerHubService : INotificationObserver, IResponseHandlerHubService
    {
        private readonly IHandlerLocatorService _handlerLocatorService;

        private readonly BlockingCollection<SocketResponseData> _messageQueue = new BlockingCollection<SocketResponseData>();

        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Starts true because the constructor already calls Run.
        /// </summary>
        public bool IsProcessing { get; private set; } = true;

        public ResponseHandlerHubService(IHandlerLocatorService iHandlerLocatorService)
        {
            _handlerLocatorService = iHandlerLocatorService;
            Run();
        }

        public void Stop()
        {
            if (IsProcessing)
            {
                IsProcessing = !IsProcessing;
                // Cancelling wakes the blocking Take and ends the consumer; messages that arrive
                // later still queue up.
                _cancellationTokenSource.Cancel();
            }
        }

        public void Start()
        {
            if (!IsProcessing)
            {
                IsProcessing = !IsProcessing;
                // A cancelled source cannot be reset, so a new one is needed before running again.
                _cancellationTokenSource = new CancellationTokenSource();
                Run();
            }
        }

        public void MessageReceived(SocketResponseData message)
        {
            try
            {
                _messageQueue.Add(message);
            }
            catch (Exception e)
            {
                ILogger<ResponseHandlerHubService> logger = Mvx.IoCProvider.Resolve<ILogger<ResponseHandlerHubService>>();
                logger.LogWarning(e, nameof(MessageReceived));
            }
        }

        public Task Run()
        {
            CancellationToken token = _cancellationTokenSource.Token;
            return Task.Run(() =>
            {
                while (!token.IsCancellationRequested && _messageQueue.IsCompleted == false)
                {
                    SocketResponseData responseData;
                    try
                    {
                        // Blocks until a message arrives or the token is cancelled.
                        responseData = _messageQueue.Take(token);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }

                    try
                    {
                        // Waited on synchronously so the next message is not taken until this
                        // handler finishes, keeping handling in arrival order.
                        HandleMessageResponse(responseData).GetAwaiter().GetResult();
                    }
                    catch (Exception e)
                    {
                        // A failing handler is logged and the loop goes on with the next message.
                        ILogger<ResponseHandlerHubService> logger = Mvx.IoCProvider.Resolve<ILogger<ResponseHandlerHubService>>();
                        logger.LogWarning(e, nameof(Run));
                    }
                }
            });
        }

        private async Task HandleMessageResponse(SocketResponseData messageResponse)
        {
            if (messageResponse == null)
            {
                return;
            }

            if (messageResponse.IsResponse())
            {
                return;
            }

            BaseSocketHandler handler = _handlerLocatorService.Resolve(messageResponse.Type);

            // When no handler exists for the type, the message is dropped without a log entry.
            if (handler != null)
            {
                await handler.HandleMessageAsync(messageResponse);
            }
        }
    }
}
