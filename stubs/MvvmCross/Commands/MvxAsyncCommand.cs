// Replacement of the MvvmCross package, written for this project: commands that run a task; while one
// run is going and concurrent runs are not allowed, the command cannot execute.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    /// <summary>
    /// Unlike MvvmCross's MvxAsyncCommandBase, this stub has no cancellation (no Cancel method and
    /// no execute delegate that takes a token) and no public IsRunning; only the private run
    /// counter tracks runs.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        protected bool CanRunAgain => _allowConcurrentExecutions || Volatile.Read(ref _running) == 0;

        protected async Task Run(Func<Task> execute)
        {
            Interlocked.Increment(ref _running);
            RaiseCanExecuteChanged();
            try
            {
                await execute();
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute() => CanRunAgain && (_canExecute?.Invoke() ?? true);

        public bool CanExecute(object parameter) => CanExecute();

        public void Execute() => _ = ExecuteAsync();

        public void Execute(object parameter) => _ = ExecuteAsync(parameter);

        public Task ExecuteAsync(object parameter = null) => CanExecute() ? Run(_execute) : Task.CompletedTask;
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => CanRunAgain && (_canExecute?.Invoke(parameter) ?? true);

        public bool CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        public void Execute(T parameter) => _ = ExecuteAsync(parameter);

        public void Execute(object parameter) => Execute(Cast<T>(parameter));

        public void Execute() => Execute(default(T));

        public Task ExecuteAsync(T parameter) => CanExecute(parameter) ? Run(() => _execute(parameter)) : Task.CompletedTask;
    }
}
