/*
 * Lists an association's info-desk contacts and acts on a contact the user picks. The whole list
 * comes from one GetInfoDesk call with no paging, and each item is wrapped in an InfoDeskItemPOCO
 * for display. Contact picks arrive as InfoDeskContactSelectedMessage through the messenger, and
 * ContactSelected turns them into a phone call, an email, a browser link or a map route. As in the
 * other association lists, Prepare keeps the association only when it is active, and
 * FillItemsSourceTask holds Blocker while it loads.
 */
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.PlatformAbstractions;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations
{
    public class InfoDeskViewModel : BaseListViewModel
    {
        #region Fields
        private readonly IAssociationsApiService _associationsApiService;
        private readonly IPlatformService _platformService;
        private readonly IMapNavigationService _mapNavigationService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        
        private Association _association;
        #endregion

        #region Properties
        public override string Title => GetText("InfoDeskString");
        #endregion
        
        #region Constructors
        public InfoDeskViewModel(IAssociationsApiService associationsApiService,
            IPlatformService platformService,
            IMapNavigationService mapNavigationService,
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _associationsApiService = associationsApiService;
            _platformService = platformService;
            _mapNavigationService = mapNavigationService;
            _associationEmptyInfoService = associationEmptyInfoService;
            // The subscription token is kept in Subscriptions and held weakly by the messenger;
            // the async lambda awaits nothing and runs ContactSelected directly.
            Subscriptions.Add(Messenger.Subscribe<InfoDeskContactSelectedMessage>(
                async msg => ContactSelected(msg.Contact), MvxReference.Weak));
        }
        #endregion

        #region Inherited

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<AssociationParameter>();
            var association = param.Association;
            if (param.IsActiveAssociation)
            {
                _association = association;
            }
            EmptyData =
                new EmptyData(InternetEmptyViewType.InfoDesk,
                    _associationEmptyInfoService.GetEmptyInfoByAssociation(association?.Id,
                        AssociationInfoType.InfoDesk));
        }

        protected override Task ReloadData()
        {
            return FillItemsSourceTask();
        }
        
        private void ContactSelected(InfoDeskContact contact)
        {
            // The wrapper task is not awaited, so the message handler does not wait for the
            // contact action to finish.
            ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
            {
                // A contact with an empty or blank value does nothing, whatever its type.
                if (string.IsNullOrWhiteSpace(contact.Value))
                {
                    return;
                }

                switch (contact.Type)
                {
                    // Types other than the four handled below are ignored.
                    default:
                        return;
                    case InfoDeskType.PHONE:
                        // RawPhoneNumber is applied to the stored value before it is dialled.
                        _platformService.Call(contact.Value.RawPhoneNumber());
                        return;
                    case InfoDeskType.EMAIL:
                        // Email resolves IPlatformService from the container at call time instead
                        // of using the injected _platformService.
                        Mvx.IoCProvider.Resolve<IPlatformService>().SendEmail(contact.Value);
                        return;
                    case InfoDeskType.LINK:
                        string url = contact.Value;
                        if (!url.StartsWith("http"))
                        {
                            url = $"https://{url}";
                        }

                        _platformService.OpenUrlLink(url);
                        return;
                    case InfoDeskType.ADDRESS:
                        // The address is passed as raw text to the map navigation service.
                        _mapNavigationService.Navigate(contact.Value);
                        return;
                }
            });
        }

        protected override async Task SyncData()
        {
            // Unlike ReloadData, a sync goes through the base Initialize rather than calling
            // FillItemsSourceTask directly.
            await Initialize();
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Without an active association no request is made and the list shows the
                // empty-list state.
                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                TryApiResult<System.Collections.Generic.List<InfoDeskItem>> result =
                    await _associationsApiService.GetInfoDesk(_association?.Id);
                if (!result.OperationSucceeded)
                {
                    // A failure keeps existing rows; only an empty list switches to the
                    // service-unavailable or no-connection view, depending on the error key.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (result.ErrorKey == AppSettings.ServiceUnavailableError)
                        {
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                        }
                        else
                        {
                            EmptyData.State = EmptyViewState.NoInternetConnection;
                        }
                    }

                    return;
                }

                if (result.Result.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }

                // Each refresh replaces ItemsSource with a new collection; CurrentPage and
                // CanLoadMore are left alone because this list is not paged.
                ItemsSource = new MvxObservableCollection<InfoDeskItemPOCO>(result.Result.Select(x => new InfoDeskItemPOCO(x)));
            });
            IsLoading = false;
            Blocker.Release();
        }
        #endregion
    }
}
