using System.Windows.Input;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels
{
    /// <summary>
    /// The screen that asks to update the application: opens its page in the store.
    /// </summary>
    public class UpdateAppViewModel : BaseViewModel
    {
        private readonly IPlatformService _platformService;

        public UpdateAppViewModel(IPlatformService platformService)
        {
            _platformService = platformService;

            UpdateCommand = ServerCommandWrapperService.GetParallelCommand(UpdateApp);
        }

        public ICommand UpdateCommand { get; }

        private void UpdateApp()
        {
            _platformService.OpenUrlLink(_platformService.StoreLink);
        }
    }
}
