/*
 * Handles an association reached from a dynamic link. Prepare takes the association id, and
 * Initialize or SyncData loads its details into AssociationInfo. Agreeing moves on to apartment
 * selection for that association. Declining asks for confirmation, then either enters the main
 * screen or closes, depending on the navigation type.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.SearchAddress.API.Interfaces;
using VALBETRA.Core.Units.SearchAddress.Models;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.PlatformAbstractions;
using MvvmCross;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
    public class FoundAssociationFromDynamicLinkViewModel : BaseViewModel
    {
        #region Fields

        private readonly IAssociationSearchApiService _associationSearchApiService;
        /// <summary>
        /// Set only in Prepare and read by GetAssociationInfo to fetch the details.
        /// </summary>
        private string _associationId;
        private AssociationInfo _associationInfo;

        #endregion

        #region Constructors

        public FoundAssociationFromDynamicLinkViewModel(IAssociationSearchApiService associationSearchApiService)
        {
            _associationSearchApiService = associationSearchApiService;

            AgreeAssociationCommand = ServerCommandWrapperService.GetParallelCommand(AgreeAssociation);
            DisagreeAssociationCommand = ServerCommandWrapperService.GetParallelCommand(DisagreeAssociation);
        }

        #endregion

        #region Properties

        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }

        public AssociationInfo AssociationInfo
        {
            get => _associationInfo;
            set => SetProperty(ref _associationInfo, value);
        }

        #endregion

        #region Commands

        public ICommand AgreeAssociationCommand { get; }

        public ICommand DisagreeAssociationCommand { get; }

        #endregion

        #region Base overrides

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var p = parameter.Deserialize<FoundAssociationFromDynamicLinkViewModelParameter>();

            AddPropertyNavigationType = p.AddPropertyNavigationType;
            _associationId = p.AssociationId;
        }

        public override async Task Initialize()
        {
            await GetAssociationInfo();
        }

        /// <summary>
        /// Loading also runs on sync, so a failed initial load is tried again. Once the details are
        /// loaded, GetAssociationInfo returns early and nothing is fetched again.
        /// </summary>
        protected override async Task SyncData()
        {
            await GetAssociationInfo();
        }

        #endregion

        #region Private methods
        
        private async Task GetAssociationInfo()
        {
            // Details that are already loaded are kept, so repeated Initialize or SyncData calls
            // make no request.
            if (AssociationInfo != null)
            {
                return;
            }
            
            var request = await _associationSearchApiService.GetAssociationInfo(_associationId);

            // Failure is silent: AssociationInfo stays null, and AgreeAssociation then does
            // nothing.
            if (!request.OperationSucceeded)
            {
                return;
            }

            AssociationInfo = request.Result;
        }
        
        #endregion
        
        #region Commands implementation

        private async Task AgreeAssociation()
        {
            // Without loaded details there is no id to pass on, so the tap is ignored.
            if (AssociationInfo == null)
            {
                return;
            }

            // Only the association id is filled in; the apartment screen receives a
            // SearchedAssociation whose other members keep their defaults.
            await NavigationService.Navigate<SelectApartmentViewModel, ViewModelParameter>(
                new ViewModelParameter(new SelectApartmentViewModelParameter
                {
                    AddPropertyNavigationType = AddPropertyNavigationType,
                    Association = new SearchedAssociation
                    {
                        AssociationId = AssociationInfo.AssociationId
                    }
                }));
        }

        private async Task DisagreeAssociation()
        {
            // The skip prompt inserts the association name into a localized format string. If the
            // details never loaded, the name argument is null, which string.Format renders as
            // empty text.
            var result = await UserInteractionService.ConfirmAsync(string.Format(GetText("SearchAddress.DynamicLinks.SkipConfirm"), AssociationInfo?.AssociationName), "", GetText("YesString"), GetText("NoString"), true);

            if (!result)
            {
                return;
            }

            // Skipping before login still registers for push, records a skip analytics event and
            // opens the main screen; in other flows the screen just closes.
            if (AddPropertyNavigationType == AddPropertyNavigationType.BeforeLogin)
            {
                RegisterForNotifications();
                AnalyticsService.AddEvent(AnalyticsEvent.SkipAddingProperty);
                
                await NavigationService.Navigate<MainViewModel>();
            }
            else
            {
                await NavigationService.Close(this);
            }
        }
        
        #endregion
        
         /// <summary>
         /// Callers do not wait for the background registration to finish.
         /// </summary>
         private async void RegisterForNotifications()
        {
            await Task.Run(() => Mvx.IoCProvider.Resolve<IPushNotificationService>()
                .RegisterAppForRemoteNotification());
        }
    }
}
