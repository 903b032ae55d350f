/*
 * Fetches the privacy policy link from the API service and exposes it for display, with IsLoading
 * set for the length of each request. Initialize starts the first load and ReloadCommand repeats
 * it. Both go through InitLink, which runs the request inside the server command wrapper. On
 * failure InitLink shows an alert and leaves PrivacyPolicyLink unchanged.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class PrivacyPolicyViewModel : BaseViewModel
    {
        private readonly IPrivacyPolicyApiService _privacyPolicyApiService;

        private string _privacyPolicyLink;
        private bool _isLoading;

        public override string Title => GetText("PrivacyPolicyString");

        public PrivacyPolicyViewModel(IPrivacyPolicyApiService privacyPolicyApiService)
        {
            _privacyPolicyApiService = privacyPolicyApiService;
            
            ReloadCommand = new MvxAsyncCommand(ReloadData);
        }

        public string PrivacyPolicyLink
        {
            get => _privacyPolicyLink;
            set => SetProperty(ref _privacyPolicyLink, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public virtual ICommand ReloadCommand { get; }

        public override async Task Initialize()
        {
            // Not awaited, so Initialize returns while the link is still loading.
            InitLink();
        }
        
        private async Task InitLink()
        {
            IsLoading = true;
            await ServerCommandWrapperService.InternetServerCommandWrapper(async () =>
            {
                LogWarning(nameof(InitLink), $"GetPrivacyPolicyLink");
                var result = await _privacyPolicyApiService.GetPrivacyPolicyLink();
                if (!result.OperationSucceeded)
                {
                    LogWarning(nameof(InitLink), 
                        $"GetPrivacyPolicyLink OperationSucceeded = false, Error = {result.ErrorKey}");
                    await AsyncAlertFromResources("CouldntGetPrivacyPolicy");
                    return;
                }

                LogWarning(nameof(InitLink), 
                    $"GetPrivacyPolicyLink OperationSucceeded = true, PrivacyPolicyLink = {result.Result.Value}");
                
                // Only a successful result replaces the link shown.
                PrivacyPolicyLink = result.Result.Value;
            });
            // Reset after the wrapper returns, on both the success and the failure path.
            IsLoading = false;
        }

        private Task ReloadData()
        {
            // Returns the load task so the async command can await it.
            return InitLink();
        }
    }
}
