/*
 * Receives an association id from a dynamic link. If no user is authorized yet, it parks the id in
 * TempSavedAssociationId. Otherwise it opens FoundAssociationFromDynamicLinkViewModel with that id
 * and the DynamicLink navigation type. Nothing in this class reads the saved id back, so acting on
 * it after login rests with the callers of the property.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Navigation;
using System;
using Extend;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.SearchAddress;

namespace VALBETRA.Core.Units.SearchAddress.Services
{
    public class HandleAddressFromDynamicLinkService : Interfaces.IHandleAddressFromDynamicLinkService
    {
        private readonly Authorization.Interfaces.IAuthorizationService _authorizationService;
        private readonly IMvxNavigationService _navigationService;

        public HandleAddressFromDynamicLinkService(Authorization.Interfaces.IAuthorizationService authorizationService, IMvxNavigationService navigationService)
        {
            _authorizationService = authorizationService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Set only while the user is unauthorized, and it keeps the last such id until another
        /// unauthorized call overwrites it.
        /// </summary>
        public string TempSavedAssociationId { get; private set; }

        /// <summary>
        /// This is async void, so callers cannot await it or observe its errors; every exception is
        /// caught below and logged instead.
        /// </summary>
        public async void HandleAddressDynamicLink(string associationId)
        {
            try
            {
                // Returning here leaves any earlier TempSavedAssociationId untouched.
                if (associationId.IsEmpty()) return;

                if (!_authorizationService.IsAutorized)
                {
                    TempSavedAssociationId = associationId;
                    return;
                }

                // The inner parameter is wrapped in ViewModelParameter because the target view
                // model is navigated with that generic parameter type.
                await _navigationService.Navigate<FoundAssociationFromDynamicLinkViewModel, ViewModels.Abstract.ViewModelParameter>(
                    new ViewModels.Abstract.ViewModelParameter(
                        new FoundAssociationFromDynamicLinkViewModelParameter
                        {
                            AssociationId = associationId,
                            AddPropertyNavigationType = Associations.Enums.AddPropertyNavigationType.DynamicLink
                        }));
            }
            catch (Exception exception)
            {
                // The logger is resolved from the container only when an error occurs, so the
                // constructor needs no logger dependency.
                Mvx.IoCProvider.Resolve<ILogger<HandleAddressFromDynamicLinkService>>()
                    .LogError(exception, "HandleAddressDynamicLink");
            }
        }
    }
}
