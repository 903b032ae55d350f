/*
 * The view model for an opened discussion adds a like toggle and a like count to the shared
 * open-publication behaviour. InitPublication seeds both values from the loaded publication.
 * SetLike changes them locally and then sends the new rate to the rate service. The notification
 * hub's rate-changed event overwrites them with pushed values for the same publication. The hub
 * subscription made in the constructor is removed in OnDestroy.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Publications.OpenPublication
{
    public class OpenedDiscussionViewModel : BaseOpenPublicationViewModel
    {
        private readonly IPublicationRateService _publicationRateService;

        private RateType _likeValue;
        private int _likeCount;

        public OpenedDiscussionViewModel(
            IProfileService profileService,
            IPublicationEditingService publicationEditingService,
            IPublicationViewService publicationViewService,
            IPermissionsService permissionsService,
            IDownloadFileService downloadFileService,
            IPublicationRateService publicationRateService)
            : base(profileService, publicationEditingService, publicationViewService, permissionsService,
                downloadFileService)
        {
            _publicationRateService = publicationRateService;

            LikeCommand = ServerCommandWrapperService.GetParallelBlockedCommand(SetLike);
            OpenLikedUsersCommand = ServerCommandWrapperService.GetParallelBlockedCommand(OpenLikedUsers);
            // The handler is detached in OnDestroy; while attached, the hub holds a reference to
            // this view model and keeps calling it.
            NotificationHubService.OnPublicationRateChanged += OnPublicationRateChanged;
        }

        public override bool ShowLikes => true;

        public RateType LikeValue
        {
            get => _likeValue;
            set => SetProperty(ref _likeValue, value);
        }

        public int LikeCount
        {
            get => _likeCount;
            set => SetProperty(ref _likeCount, value);
        }

        public ICommand LikeCommand { get; }
        public ICommand OpenLikedUsersCommand { get; }

        protected override async Task InitPublication()
        {
            await base.InitPublication();

            CheckCanEdit();

            // Both values are read after the base initialisation has been awaited, from the
            // Publication it leaves behind.
            LikeCount = Publication.LikeCount;
            LikeValue = Publication.AnswersData.LikeValue;
        }

        private void OnPublicationRateChanged(object sender, PublicationRateData publicationRate)
        {
            // The hub event can carry the rate of any publication, so only a matching id is
            // applied here.
            if (Publication.Id != publicationRate.PublicationId)
                return;

            LikeCount = publicationRate.LikeCount;

            // A pushed rate with no Value updates only the count and leaves the user's own
            // LikeValue unchanged.
            if (!publicationRate.Value.HasValue)
                return;

            LikeValue = publicationRate.Value.Value;
        }

        /// <summary>
        /// Toggles between UNDEFINED and LIKE, changing the local count and value before awaiting
        /// the service. For example, a count of 4 with UNDEFINED becomes 5 with LIKE, and LIKE is
        /// sent; a second press gives 4 with UNDEFINED, and UNDEFINED is sent. Any other RateType
        /// value does nothing.
        /// </summary>
        private async Task SetLike()
        {
            if (LikeValue == RateType.UNDEFINED)
            {
                LikeCount += 1;
                LikeValue = RateType.LIKE;

                await _publicationRateService.RatePublication(Publication.Id, LikeValue);
            }
            else if (LikeValue == RateType.LIKE)
            {
                // Keeps the count from going below zero when the local count is already 0.
                if (LikeCount > 0)
                    LikeCount -= 1;

                LikeValue = RateType.UNDEFINED;

                await _publicationRateService.RatePublication(Publication.Id, LikeValue);
            }
        }

        private async Task OpenLikedUsers()
        {
            // Passes only the publication id to the liked-users screen.
            await
                NavigationService.Navigate<PublicationLikedUsersViewModel, ViewModelParameter>(
                    new ViewModelParameter(Publication.Id));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            NotificationHubService.OnPublicationRateChanged -= OnPublicationRateChanged;
        }
    }
}
