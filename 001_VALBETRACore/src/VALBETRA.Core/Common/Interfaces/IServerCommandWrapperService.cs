/*
 * Contract for running server actions and building MvvmCross commands around them, in variants
 * named internet, busy, parallel, blocked and without-notify. Overloads differ in whether the
 * action returns a success bool and takes a parameter, and in optional confirmation, error and
 * success callbacks, each defaulting to null. IsBusyChanged reports a bool.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IServerCommandWrapperService
    {
        event EventHandler<bool> IsBusyChanged;

        Task InternetServerCommandWrapper(Func<Task> action);
        Task InternetServerCommandWrapperWithBusy(
            Func<Task> action,
            Func<Task<bool>> confirmationAction = null);
        /// <summary>
        /// With a Task&lt;bool&gt; action, errorAction and successAction are offered as well; a
        /// plain Task action gets only confirmationAction.
        /// </summary>
        Task InternetServerCommandWrapperWithBusy(
            Func<Task<bool>> action,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null);
        /// <summary>
        /// The action's argument t is passed alongside the action itself.
        /// </summary>
        Task InternetServerCommandWrapperWithBusy<T>(
            Func<T, Task<bool>> action,
            T t,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null);
        Task ServerCommandWrapperParallel(Func<Task> action);
        /// <summary>
        /// The Action overload returns void, so callers cannot await it, unlike the
        /// Func&lt;Task&gt; overload above.
        /// </summary>
        void ServerCommandWrapperParallel(Action action);
        Task ServerCommandWrapperParallelWithoutNotify(Func<Task> action);
        Task ServerCommandWrapperParallelBlocked(Func<Task> action);
        MvxCommand GetParallelCommand(Action action);
        MvxAsyncCommand GetParallelCommand(Func<Task> action);
        MvxAsyncCommand GetWithBusyCommand(
            Func<Task> action,
            Func<Task<bool>> confirmationAction = null);
        MvxAsyncCommand GetWithBusyCommand(
            Func<Task<bool>> action,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null);
        MvxAsyncCommand<T> GetWithBusyCommand<T>(
            Func<T, Task> action,
            Func<Task<bool>> confirmationAction = null);
        MvxAsyncCommand<T> GetWithBusyCommand<T>(
            Func<T, Task<bool>> action,
            Func<Task<bool>> confirmationAction = null,
            Func<Task> errorAction = null,
            Func<Task> successAction = null);
        MvxAsyncCommand<T> GetParallelCommand<T>(Func<T, Task> action);
        /// <summary>
        /// Returns a synchronous MvxCommand&lt;T&gt; for an async function, whereas
        /// GetParallelCommand&lt;T&gt; returns MvxAsyncCommand&lt;T&gt;.
        /// </summary>
        MvxCommand<T> GetParallelNonAsyncCommand<T>(Func<T, Task> action);
        MvxCommand<T> GetParallelCommand<T>(Action<T> action);
        MvxAsyncCommand GetParallelBlockedCommand(Func<Task> action);
    }
}
