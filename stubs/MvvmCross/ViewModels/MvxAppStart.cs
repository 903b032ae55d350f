// Replacement of the MvvmCross package, written for this project: picks and shows the first screen.
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        /// <summary>True once the first screen was asked for; a launcher screen that comes again then steps aside.</summary>
        bool IsStarted { get; }

        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
        }

        public bool IsStarted { get; private set; }

        public Task StartAsync(object hint = null)
        {
            IsStarted = true;
            return NavigateToFirstViewModel(hint);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
