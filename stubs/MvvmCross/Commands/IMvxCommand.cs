// Replacement of the MvvmCross package, written for this project: the command contracts.
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    /// <summary>
    /// Unlike MvvmCross's, declares no RaiseCanExecuteChanged().
    /// </summary>
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    /// <summary>A typed command is also an untyped one: Execute() passes T's default.</summary>
    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }
}
