/*
 * Wraps the view models' actions and builds MvvmCross commands around them. Every wrapper logs an
 * exception thrown by the action instead of letting it escape. The internet-checked wrappers show
 * a toast and skip the action when offline. The busy wrappers run an optional confirmation first,
 * then raise IsBusyChanged around the action and afterwards run the success or the error
 * follow-up. The blocked wrapper shares one semaphore so that only one such action runs at a time,
 * and later calls made while it runs are dropped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Runs the view models' actions: checks the internet first where the action needs the server, shows the busy
    /// indicator around it, asks for a confirmation, runs the error and success follow-ups, and keeps an exception
    /// of an action from reaching the view.
    /// </summary>
    public class ServerCommandWrapperService : IServerCommandWrapperService
    {
        private readonly IConnectivityService _connectivityService;
        private readonly IUserInteractionService _userInteractionService;
        private readonly ILogger<ServerCommandWrapperService> _logger;
        /// <summary>
        /// Initial count 1, shared by every blocked action of this instance, so at most one of them
        /// runs at a time.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1);
        /// <summary>
        /// The number of busy actions running now, changed only through Interlocked so overlapping
        /// actions on different threads count correctly.
        /// </summary>
        private int _busyCount;

        public ServerCommandWrapperService(
            IConnectivityService connectivityService,
            IUserInteractionService userInteractionService,
            ILogger<ServerCommandWrapperService> logger)
        {
            _connectivityService = connectivityService;
            _userInteractionService = userInteractionService;
            _logger = logger;
        }

        /// <summary>
        /// Raised only on the first start (true) and the last end (false) of overlapping busy
        /// actions, not once per action.
        /// </summary>
        public event EventHandler<bool> IsBusyChanged;

        #region -- Wrappers --

        /// <summary>
        /// No busy indicator here; when offline the action is never called.
        /// </summary>
        public async Task InternetServerCommandWrapper(Func<Task> action)
        {
            if (!CheckInternet())
            {
                return;
            }

            await ServerCommandWrapperParallel(action);
        }

        public Task InternetServerCommandWrapperWithBusy(
            Func<Task> action,
            Func<Task<bool>> confirmationAction = null)
        {
            // Adapts a plain action to the bool form; finishing without an exception counts as
            // success.
            return InternetServerCommandWrapperWithBusy(
                async () =>
                {
                    await action();
                    return true;
                },
                confirmationAction);
        }

        public async Task InternetServerCommandWrapperWithBusy(
            Func<Task<bool>> action,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null)
        {
            // The confirmation comes before the internet check, so the user may confirm and then
            // see the no-internet toast. It runs outside the try, so an exception it throws is not
            // caught here.
            if (confirmationAction != null && !await confirmationAction())
            {
                return;
            }

            if (!CheckInternet())
            {
                return;
            }

            bool succeeded;
            SetBusy(true);
            try
            {
                // Returning false counts as a failure, the same as an exception.
                succeeded = await action();
            }
            catch (Exception e)
            {
                _logger.LogError(e, nameof(InternetServerCommandWrapperWithBusy));
                succeeded = false;
            }
            finally
            {
                // The busy count drops in the finally block, before any follow-up runs, so the
                // indicator can hide while the follow-up is still running.
                SetBusy(false);
            }

            // For example, an action that returns true runs successAction, while one that throws
            // or returns false runs errorAction; when the chosen follow-up is null, nothing more
            // happens.
            var followUp = succeeded ? successAction : errorAction;
            if (followUp != null)
            {
                // The follow-up gets no busy indicator and no internet check, and its exceptions
                // are only logged.
                await ServerCommandWrapperParallel(followUp);
            }
        }

        public Task InternetServerCommandWrapperWithBusy<T>(
            Func<T, Task<bool>> action,
            T t,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null)
        {
            return InternetServerCommandWrapperWithBusy(() => action(t), confirmationAction, errorAction, successAction);
        }

        public async Task ServerCommandWrapperParallel(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception e)
            {
                _logger.LogError(e, nameof(ServerCommandWrapperParallel));
            }
        }

        public void ServerCommandWrapperParallel(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                _logger.LogError(e, nameof(ServerCommandWrapperParallel));
            }
        }

        public async Task ServerCommandWrapperParallelWithoutNotify(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception e)
            {
                // Unlike the other wrappers, this logs at Warning level rather than Error.
                _logger.LogWarning(e, nameof(ServerCommandWrapperParallelWithoutNotify));
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/> unless another blocked action is still running; then it is dropped.
        /// </summary>
        public async Task ServerCommandWrapperParallelBlocked(Func<Task> action)
        {
            // A zero timeout tries the semaphore without waiting. For example, if a second tap
            // arrives while the first action is still running, WaitAsync returns false and the
            // second call returns at once without running its action.
            if (!await _blocker.WaitAsync(0))
            {
                return;
            }

            try
            {
                await ServerCommandWrapperParallel(action);
            }
            finally
            {
                _blocker.Release();
            }
        }

        #endregion

        #region -- Commands --

        public MvxCommand GetParallelCommand(Action action) =>
            new MvxCommand(() => ServerCommandWrapperParallel(action));

        public MvxAsyncCommand GetParallelCommand(Func<Task> action) =>
            new MvxAsyncCommand(() => ServerCommandWrapperParallel(action));

        public MvxAsyncCommand GetWithBusyCommand(
            Func<Task> action,
            Func<Task<bool>> confirmationAction = null) =>
            new MvxAsyncCommand(() => InternetServerCommandWrapperWithBusy(action, confirmationAction));

        public MvxAsyncCommand GetWithBusyCommand(
            Func<Task<bool>> action,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null) =>
            new MvxAsyncCommand(() =>
                InternetServerCommandWrapperWithBusy(action, confirmationAction, errorAction, successAction));

        public MvxAsyncCommand<T> GetWithBusyCommand<T>(
            Func<T, Task> action,
            Func<Task<bool>> confirmationAction = null) =>
            new MvxAsyncCommand<T>(t => InternetServerCommandWrapperWithBusy(() => action(t), confirmationAction));

        public MvxAsyncCommand<T> GetWithBusyCommand<T>(
            Func<T, Task<bool>> action,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null) =>
            new MvxAsyncCommand<T>(t =>
                InternetServerCommandWrapperWithBusy(action, t, confirmationAction, errorAction, successAction));

        public MvxAsyncCommand<T> GetParallelCommand<T>(Func<T, Task> action) =>
            new MvxAsyncCommand<T>(t => ServerCommandWrapperParallel(() => action(t)));

        /// <summary>
        /// MvxCommand takes a synchronous action, so the task the wrapper returns is not awaited by
        /// the command.
        /// </summary>
        public MvxCommand<T> GetParallelNonAsyncCommand<T>(Func<T, Task> action) =>
            new MvxCommand<T>(t => ServerCommandWrapperParallel(() => action(t)));

        public MvxCommand<T> GetParallelCommand<T>(Action<T> action) =>
            new MvxCommand<T>(t => ServerCommandWrapperParallel(() => action(t)));

        public MvxAsyncCommand GetParallelBlockedCommand(Func<Task> action) =>
            new MvxAsyncCommand(() => ServerCommandWrapperParallelBlocked(action));

        #endregion

        private bool CheckInternet()
        {
            if (_connectivityService.IsConnected)
            {
                return true;
            }

            // The toast uses the translated text under the no-internet empty view title key.
            _userInteractionService.ShowToast(Translator.GetText("EmptyView.NoInternet.Title"));
            return false;
        }

        private void SetBusy(bool isBusy)
        {
            // For example, with two overlapping actions the counts go 0 to 1 (raises true), 1 to 2
            // (nothing), 2 to 1 (nothing) and 1 to 0 (raises false).
            var count = isBusy ? Interlocked.Increment(ref _busyCount) : Interlocked.Decrement(ref _busyCount);
            if (isBusy ? count == 1 : count == 0)
            {
                IsBusyChanged?.Invoke(this, isBusy);
            }
        }
    }
}
