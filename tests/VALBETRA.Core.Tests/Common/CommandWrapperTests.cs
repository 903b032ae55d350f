/*
 * Drives ServerCommandWrapperService directly. Its connectivity fake can be switched offline, and
 * its user-interaction double records the text of every toast. The constructor subscribes to
 * IsBusyChanged so that each busy transition is appended to _busy. xUnit builds a new instance for
 * each test, so the recorded lists and the wrapper start fresh every time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Tests.SignIn;
using Xamarin.Essentials;
using Xunit;

namespace VALBETRA.Core.Tests.Common
{
    public class CommandWrapperTests
    {
        private class Connectivity : IConnectivityService
        {
            /// <summary>
            /// Settable, so a test can go offline partway through.
            /// </summary>
            public bool IsConnected { get; set; } = true;

            public event EventHandler<ConnectivityChangedEventArgs> Connected;
        }

        private readonly Connectivity _connectivity = new Connectivity();
        private readonly List<string> _toasts = new List<string>();
        private readonly List<bool> _busy = new List<bool>();
        private readonly ServerCommandWrapperService _wrapper;

        public CommandWrapperTests()
        {
            // ShowToast records its first argument as the toast text and returns null.
            var userInteraction = Double<IUserInteractionService>.With(
                ("ShowToast", args => { _toasts.Add((string)args[0]); return null; }));
            _wrapper = new ServerCommandWrapperService(_connectivity, userInteraction,
                NullLogger<ServerCommandWrapperService>.Instance);
            _wrapper.IsBusyChanged += (_, isBusy) => _busy.Add(isBusy);
        }

        [Fact]
        public async Task A_server_action_shows_the_busy_state_around_it_and_then_its_follow_up()
        {
            var followUps = new List<string>();
            Func<Task> success = () => { followUps.Add("success"); return Task.CompletedTask; };
            Func<Task> error = () => { followUps.Add("error"); return Task.CompletedTask; };

            // A true result runs the success follow-up. The second argument, null here, is the
            // check that the next test makes return false.
            await _wrapper.InternetServerCommandWrapperWithBusy(() => Task.FromResult(true), null, error, success);
            await _wrapper.InternetServerCommandWrapperWithBusy(() => Task.FromResult(false), null, error, success);
            // A throwing action runs the error follow-up instead of letting the exception escape.
            // It still sends busy true and then false, which gives six busy events for three
            // calls.
            await _wrapper.InternetServerCommandWrapperWithBusy(() => throw new InvalidOperationException(), null, error, success);

            Assert.Equal(new[] { "success", "error", "error" }, followUps);
            Assert.Equal(new[] { true, false, true, false, true, false }, _busy);
        }

        [Fact]
        public async Task A_server_action_does_not_run_offline_or_when_the_user_declines()
        {
            var runs = 0;
            Func<Task> action = () => { runs++; return Task.CompletedTask; };

            // The check returns false, so the action is skipped.
            await _wrapper.InternetServerCommandWrapperWithBusy(action, () => Task.FromResult(false));
            _connectivity.IsConnected = false;
            // Offline, both the busy and the plain wrapper skip the action. Across all three
            // skipped calls, the test expects two toasts and no IsBusyChanged event at all.
            await _wrapper.InternetServerCommandWrapperWithBusy(action);
            await _wrapper.InternetServerCommandWrapper(action);

            Assert.Equal(0, runs);
            Assert.Empty(_busy);
            Assert.Equal(2, _toasts.Count);
        }

        [Fact]
        public async Task A_blocked_action_is_dropped_while_another_blocked_action_runs()
        {
            var runs = new List<string>();
            var release = new TaskCompletionSource<bool>();

            // Deliberately not awaited. The first action stays running until release is completed.
            var first = _wrapper.ServerCommandWrapperParallelBlocked(async () => { runs.Add("first"); await release.Task; });
            // Returns without running its action, because the first blocked action is still
            // running.
            await _wrapper.ServerCommandWrapperParallelBlocked(() => { runs.Add("dropped"); return Task.CompletedTask; });
            release.SetResult(true);
            await first;
            // After the first action ends, a new blocked call runs, so the block lasts only while
            // an action is running.
            await _wrapper.ServerCommandWrapperParallelBlocked(() => { runs.Add("after"); return Task.CompletedTask; });

            Assert.Equal(new[] { "first", "after" }, runs);
        }
    }
}
