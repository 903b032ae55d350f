/*
 * Adds likes to the opened-publication screen for announcements: it shows the like count and the
 * current user's rating, toggles the like through the rate service, opens the list of users who
 * liked it and follows rate-change hub events. InitPublication runs the base steps first, then
 * sets edit rights and reads the like data from the publication. The constructor's rate
 * subscription is removed in OnDestroy.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Publications.DTO;

namespace VALBETRA.Core.ViewModels.Publications.OpenPublication
{
    public class OpenedAnnouncementViewModel : BaseOpenPublicationViewModel
    {
        #region Services

        private readonly IPublicationRateService _publicationRateService;

        #endregion

        #region Fields

        RateType _likeValue;
        int _likeCount;

        #endregion

        #region Properties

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
 
        #endregion

        #region Commands

        public ICommand LikeCommand { get; }

        public ICommand OpenLikedUsersCommand { get; }

        #endregion

        #region Contructors

        public OpenedAnnouncementViewModel(
            IProfileService profileService,
            IPublicationEditingService publicationEditingService,
            IPublicationViewService publicationViewService,
            IPermissionsService permissionsService,
            IDownloadFileService downloadFileService,
            IPublicationRateService publicationRateService
            ) : base(profileService,
                publicationEditingService,
                publicationViewService,
                permissionsService,
                downloadFileService)
        {
            _publicationRateService = publicationRateService;

            // Both commands use the blocked variant of the parallel wrapper.
            LikeCommand = ServerCommandWrapperService.GetParallelBlockedCommand(SetLike);

            OpenLikedUsersCommand = ServerCommandWrapperService.GetParallelBlockedCommand(OpenLikedUsers);

            NotificationHubService.OnPublicationRateChanged += OnPublicationRateChanged;
        }

        #endregion

        #region Init

        protected override async Task InitPublication()
        {
            await base.InitPublication();
            // CheckCanEdit must follow the base step because IsMinePublication reads the
            // AuthorInformation built there.
            CheckCanEdit();
            LikeCount = Publication.LikeCount;
            LikeValue = Publication.AnswersData.LikeValue;
        }
        #endregion

        #region Handlers

        /// <summary>
        /// The count is always taken for a matching id, but LikeValue changes only when the event
        /// carries a value.
        /// </summary>
        private void OnPublicationRateChanged(object sender, PublicationRateData publicationRate)
        {
            if (Publication.Id != publicationRate.PublicationId)
            {
                return;
            }

            LikeCount = publicationRate.LikeCount;

            if (!publicationRate.Value.HasValue)
            {
                return;
            }

            LikeValue = publicationRate.Value.Value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Поставить лайк/убрать лайк
        /// </summary>
        private async Task SetLike()
        {
            // The count and value change locally before the server call. Example: count 3 and
            // UNDEFINED become count 4 and LIKE; a second tap restores 3 and UNDEFINED. Other rate
            // values do nothing.
            if (LikeValue == RateType.UNDEFINED)
            {
                LikeCount += 1;
                LikeValue = RateType.LIKE;
                await _publicationRateService.RatePublication(Publication.Id, LikeValue);
            }
            else if (LikeValue == RateType.LIKE)
            {
                // Keeps the count from going below zero when local state is behind.
                if (LikeCount > 0)
                {
                    LikeCount -= 1;
                }

                LikeValue = RateType.UNDEFINED;
                await _publicationRateService.RatePublication(Publication.Id, LikeValue);
            }
        }

        /// <summary>
        /// Открыть экран с пользователями, поставившими лайк
        /// </summary>
        private async Task OpenLikedUsers()
        {
            await NavigationService.Navigate<PublicationLikedUsersViewModel, ViewModelParameter>(new ViewModelParameter(Publication.Id));
        }

        #endregion

        #region Destroy

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the rate handler added in the constructor after the base removes its own.
            NotificationHubService.OnPublicationRateChanged -= OnPublicationRateChanged;
        }

        #endregion
    }
}
