/*
 * Matches requests sent over a socket with their asynchronous replies and caps how many can be
 * pending at once. GetResponseAsync takes a semaphore slot, stores a TaskHolder under the request
 * Uuid, sends the request as JSON and awaits the holder's completion source. One of four events
 * removes the entry and releases its slot: a matching reply via MessageReceived, the per-request
 * timeout, a failed send, or the sweep of cancelled entries. Because each path uses TryRemove,
 * only the first of them completes the task and releases the slot. The timeout and send-failure
 * paths complete with UnsuccedResponse.Instance rather than throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Network.Services
{
    public class ServerRequestQueueService : ISynchronizationWorkerService, IServerRequestQueueService, INotificationObserver
    {
        private readonly ConcurrentDictionary<string, TaskHolder> _serverRequestQueue;
        private readonly ISocketAdapterService _socketAdapterService;
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Used when no timeout is given; passing TimeSpan.Zero equals default and so also means
        /// five days.
        /// </summary>
        private readonly TimeSpan defaultRequesTimeout = TimeSpan.FromDays(5);

        public ServerRequestQueueService( ISocketAdapterService socketAdapterService)
        {
            int maxCountThreads = 12; 
            _semaphore = new(maxCountThreads, maxCountThreads);
            // Concurrency level is twice the processor count; initial capacity matches the slot
            // count.
            _serverRequestQueue = new(Environment.ProcessorCount * 2, maxCountThreads);
            this._socketAdapterService = socketAdapterService;
        }

        public async Task<SocketResponseData> GetResponseAsync(ServerRequest serverRequest, TimeSpan timeOut = default)
        {
            RemoveCanceledTasks();
            // With twelve requests already pending, this waits until one is completed and its slot
            // released.
            await _semaphore.WaitAsync();

            TaskCompletionSource<SocketResponseData> tcs = new();

            CancellationTokenSource cts = new(timeOut == default ? defaultRequesTimeout : timeOut);
            CancellationTokenRegistration ctr = cts.Token.Register(() => { RemoveMessgeOrderByTimeoutAsync(serverRequest.Uuid); });

            TaskHolder action = new(tcs, cts, ctr);
            _serverRequestQueue.TryAdd(serverRequest.Uuid, action);

            // Null properties are left out of the sent JSON.
            string jsonContent = JsonConvert.SerializeObject(serverRequest, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            });

            try
            {
                await _socketAdapterService.SendMessageAsync(jsonContent);
            }
            catch (Exception)
            {
                // A failed send ends the request at once with the unsuccessful response instead of
                // waiting for the timeout.
                RemoveMessgeOrderByTimeoutAsync(serverRequest.Uuid);
            }

            return await tcs.Task;
        }

        public void MessageReceived(SocketResponseData response)
        {
            RemoveMessgeOrderAsync(response);
        }

        private void RemoveMessgeOrderByTimeoutAsync(string requestId)
        {
            if (string.IsNullOrEmpty(requestId))
                return;

            if (_serverRequestQueue.TryRemove(requestId, out TaskHolder holder))
            {
                holder.CTR.Dispose();
                holder.CTS.Dispose();

                holder.TCS.TrySetResult(UnsuccedResponse.Instance);
                _semaphore.Release();
            }
        }

        private void RemoveMessgeOrderAsync(SocketResponseData response)
        {
            // Replies without an OriginUuid, or whose request is no longer pending, are ignored.
            if (response?.OriginUuid is not { } requestId)
                return;

            if (_serverRequestQueue.TryRemove(requestId, out TaskHolder holder))
            {
                holder.CTR.Dispose();
                holder.CTS.Dispose();

                holder.TCS.TrySetResult(response);
                _semaphore.Release();
            }
        }
        
        /// <summary>
        /// Completes entries whose token is already cancelled but which are still queued, and frees
        /// their slots. Keys are collected first and then removed with TryRemove, so an entry
        /// removed concurrently is not released twice.
        /// </summary>
        private void RemoveCanceledTasks()
        {
            List<string> canceldHandlers = new();

            foreach ((string key, TaskHolder value) in _serverRequestQueue)
            {
                if (value.CTS.Token.IsCancellationRequested)
                    canceldHandlers.Add(key);
            }

            foreach (string handler in canceldHandlers)
            {
                if (_serverRequestQueue.TryRemove(handler, out TaskHolder holder))
                {
                    holder.CTR.Dispose();
                    holder.CTS.Dispose();

                    holder.TCS.TrySetResult(UnsuccedResponse.Instance);
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Keeps the completion source with its timeout source and registration so that removal can
        /// dispose both before completing.
        /// </summary>
        private struct TaskHolder
        {
            public TaskCompletionSource<SocketResponseData> TCS { get; private init; }

            public CancellationTokenSource CTS { get; private init; }

            public CancellationTokenRegistration CTR { get; private init; }

            public TaskHolder(TaskCompletionSource<SocketResponseData> tCS, CancellationTokenSource cTS, CancellationTokenRegistration cTR)
            {
                TCS = tCS;
                CTS = cTS;
                CTR = cTR;
            }
        }
    }
}
