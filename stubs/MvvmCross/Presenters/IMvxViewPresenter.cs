// Replacement of the MvvmCross package, written for this project: the hook through which the host
// (the Android views, or a test) shows and closes the view models that navigation builds. The host
// registers its presenter in the container; while none is registered nothing is shown.
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle);

        Task<bool> Close(IMvxViewModel viewModel);
    }
}
