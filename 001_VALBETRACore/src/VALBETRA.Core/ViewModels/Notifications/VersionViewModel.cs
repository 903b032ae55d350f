/*
 * Loads the details of one app version, named by the navigation parameter, and reports whether it
 * is newer than the installed one. `Prepare` must run first to store the version code and the
 * critical flag that `Initialize` and the view use. `Initialize` moves `EmptyViewState` from
 * loading to either no connection or none. The update command opens the store link.
 */
namespace VALBETRA.Core.ViewModels.Notifications
{
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Common.Enums;
    using Common.Models;
    using PlatformAbstractions;
    using Units.Notifications.Models;
    using Units.Notifications.Models.ViewModelParameters;
    using Units.Notifications.Services.Interfaces;
    using Units.ProfileInformation.Interfaces;
    using ViewModels.Abstract;

    public class VersionViewModel : BaseViewModel
    {
        private readonly IVersionLoaderService _versionLoaderService;
        private readonly IPlatformService _platformService;
        private readonly IVersionsService _versionsService;

        /// <summary>
        /// The version code taken from the parameter and passed to the loader.
        /// </summary>
        private string _versionCode;
        private EmptyViewState _emptyViewState;
        private Version _version;
        private bool _needUpdate;

        public VersionViewModel(IVersionLoaderService versionLoaderService, IPlatformService platformService, IVersionsService versionsService)
        {
            _versionLoaderService = versionLoaderService;
            _platformService = platformService;
            _versionsService = versionsService;

            ReloadCommand = ServerCommandWrapperService.GetParallelCommand(SyncData);
            UpdateCommand = ServerCommandWrapperService.GetParallelCommand(UpdateApp);
        }

        public override string Title
        {
            get => GetText("Notifications.Version.Title");
        }

        /// <summary>
        /// Set once from the parameter and not raised as a change, so the view reads it as a fixed
        /// value.
        /// </summary>
        public bool IsCriticalUpdate { get; set; }

        public EmptyViewState EmptyViewState
        {
            get => _emptyViewState;
            set => SetProperty(ref _emptyViewState, value);
        }

        public Version Version
        {
            get => _version;
            set => SetProperty(ref _version, value);
        }

        public bool NeedUpdate
        {
            get => _needUpdate;
            set => SetProperty(ref _needUpdate, value);
        }

        public ICommand ReloadCommand { get; }

        public ICommand UpdateCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var parsedParameter = parameter.Deserialize<VersionViewModelParameter>();
            _versionCode = parsedParameter.Version;
            IsCriticalUpdate = parsedParameter.Critical;
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Shows the loading state before the request, so the view has a state while
                // waiting.
                EmptyViewState = EmptyViewState.Loading;
                TryApiResult<Version> result = await _versionLoaderService.GetVersion(_versionCode);
                if (!result.OperationSucceeded)
                {
                    EmptyViewState = EmptyViewState.NoInternetConnection;
                    return;
                }

                Version = result.Result;
                // Compares the loaded version number with the installed app to decide whether to
                // offer the update.
                NeedUpdate = _versionsService.IsNewVersion(Version.Number);
                EmptyViewState = EmptyViewState.None;
            });

            // If the wrapped body did not reach either outcome, the state would still be
            // `Loading`. It is turned into the no-connection state so the view can offer a reload.
            if (EmptyViewState == EmptyViewState.Loading)
            {
                EmptyViewState = EmptyViewState.NoInternetConnection;
            }
        }


        protected override async Task SyncData()
        {
            // Once a version has loaded, reload requests do nothing.
            if (Version != null)
            {
                return;
            }

            // Runs `Initialize` on a thread-pool task and waits for it to finish.
            await Task.Run(async () => { await Initialize(); });
        }

        private void UpdateApp()
        {
            // Opens the platform's store link; the loaded version is not used here.
            _platformService.OpenUrlLink(_platformService.StoreLink);
        }
    }
}
