// Replacement of the MvvmCross package, written for this project: picks and shows the first screen.
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
        }

        public Task StartAsync(object hint = null) => NavigateToFirstViewModel(hint);

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
