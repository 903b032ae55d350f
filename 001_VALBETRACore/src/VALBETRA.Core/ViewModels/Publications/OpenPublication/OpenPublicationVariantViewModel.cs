/*
 * Shows one poll variant (its title, description, rounded vote percentage and attachments) with a
 * paged list of the members who chose it, and lets the user vote for that variant. Prepare must
 * run before Initialize, because the loaders read PublicationId and _variant, which only Prepare
 * sets. FillItemsSourceTask reloads from page 0 and LoadMore appends later pages. Both take
 * Blocker and share CurrentPage, CurrentLimit and CanLoadMore. A successful vote sets IsVoted,
 * takes this variant's new percentage from the answer result and reloads the member list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross;
using MvvmCross.ViewModels;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Media;

namespace VALBETRA.Core.ViewModels.Publications.OpenPublication
{
    public class OpenPublicationVariantViewModel : BaseListViewModel
    {
        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IUserFetchService _userFetchService;
        private readonly IProfileService _profileService;
        private readonly IPublicationAnswerService _publicationAnswerService;
        private readonly IDownloadFileService _downloadFileService;

        private string PublicationId { get; set; }
        private Variant _variant;

        public bool CanAnswerPoll { get; set; }

        public bool IsPollFinished { get; set; }
        public OpenPublicationFilesInformation FilesInformation { get; set; }

        private bool _isVoted;

        public bool IsVoted
        {
            get => _isVoted;
            set => SetProperty(ref _isVoted, value);
        }

        private string _variantTitle;

        public string VariantTitle
        {
            get => _variantTitle;
            set => SetProperty(ref _variantTitle, value);
        }

        private string _description;

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        private double _percents;

        public double Percents
        {
            get => _percents;
            set => SetProperty(ref _percents, value);
        }
        
        /// <summary>
        /// Starts as the bare title; once reactions load it becomes the title followed by the total
        /// count.
        /// </summary>
        private string _votedMembersString = GetText("Publication.Variant.VotedMembersTitle");

        public string VotedMembersString
        {
            get => _votedMembersString;
            set => SetProperty(ref _votedMembersString, value);
        }


        /// <summary>
        /// Typed view of ItemsSource for appending pages; it is null while ItemsSource is null or
        /// holds another collection type.
        /// </summary>
        public MvxObservableCollection<VotedMemberPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<VotedMemberPOCO>;

        public OpenPublicationVariantViewModel(IPublicationsApiService publicationsApiService, IUserFetchService userFetchService, IProfileService profileService,
                IPublicationAnswerService publicationAnswerService, IPermissionsService permissionsService, IDownloadFileService downloadFileService
            )
        {
            _publicationsApiService = publicationsApiService;
            _userFetchService = userFetchService;
            _profileService = profileService;
            _publicationAnswerService = publicationAnswerService;
            _downloadFileService = downloadFileService;

            // Opening a document runs as a busy command, with DroidSelectionError passed to the
            // wrapper as the routine that shows the failed-file alert.
            DocumentSelectedCommand = ServerCommandWrapperService.GetWithBusyCommand<PublicationFilePOCO>(DocumentSelected, null, DroidSelectionError);
            SelectedPhotoCommand = ServerCommandWrapperService.GetParallelCommand<PublicationPhotoPOCO>(PhotoSelected);

            OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand<VotedMemberPOCO>(OpenProfile);
            // SelectVariantPreCheck is passed as the gate for SelectVariant, so it blocks repeat
            // votes and shows the forbidden alert.
            SelectVariantCommand = ServerCommandWrapperService.GetWithBusyCommand(SelectVariant, SelectVariantPreCheck);
        }

        public ICommand OpenProfileCommand { get; }
        public ICommand SelectVariantCommand { get; }
        public ICommand SelectedPhotoCommand { get; }
        public ICommand DocumentSelectedCommand { get; }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var parameters = parameter.Deserialize<OpenPublicationVariantParameter>();

            _variant = parameters.Variant;

            IsVoted = parameters.IsVoted;
            CanAnswerPoll = parameters.CanAnswerPoll;
            IsPollFinished = parameters.IsPollFinished;
            PublicationId = parameters.PublicationId;

            VariantTitle = _variant.Title;
            Description = _variant.Description;
            // Keeps two decimals for display, e.g. 33.3333 becomes 33.33.
            Percents = Math.Round(parameters.Percents, 2);
            
            FilesInformation = new OpenPublicationFilesInformation(_variant.Attachments);
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
        }
        
        protected override Task ReloadData() => Initialize();

        protected override async Task FillItemsSourceTask()
        {
            // Blocker makes a reload and LoadMore wait for each other, so they never change
            // CurrentPage or the collection at the same time.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // A reload always asks for the first page (index 0) with the current page size.
                var result = await _publicationsApiService.GetPublicationReactions(PublicationId, _variant.Id, 0, CurrentLimit);

                // On a failed request the current list, page and title stay as they were.
                if (!result.OperationSucceeded) return;

                CurrentPage = 0;

                // An empty answer clears the list but leaves VotedMembersString and CanLoadMore
                // from the previous load.
                if (result.Result == null || result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    return;
                }

                VotedMembersString = $"{GetText("Publication.Variant.VotedMembersTitle")} {result.Result.TotalElements}";
                // Replaces the whole collection rather than clearing it, so ManagedItemsSource
                // then refers to the new instance.
                ItemsSource = new MvxObservableCollection<VotedMemberPOCO>(result.Result.Content.Select(x => new VotedMemberPOCO(x)));
            
                // Page 0 is now loaded, so the next LoadMore asks for page 1.
                CurrentPage++;
                // A full page suggests more may follow: with a limit of 20, 20 items gives true
                // and 13 gives false.
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsMoreLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Checked only after Blocker is taken, so it sees the value left by any reload
                // that just finished.
                if (!CanLoadMore) return;
            
                var result = await _publicationsApiService.GetPublicationReactions(
                    PublicationId, _variant.Id, CurrentPage, CurrentLimit
                );

                if (!result.OperationSucceeded) return;
                // An empty or missing page returns early and leaves CurrentPage and CanLoadMore
                // unchanged.
                if (result.Result == null || result.Result.Content.Count == 0) return;

                CurrentPage++;
                ManagedItemsSource.AddRange(result.Result.Content.Select(x => new VotedMemberPOCO(x)));
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });
            
            IsMoreLoading = false;
            Blocker.Release();
        }
        
        private async Task<bool> DocumentSelected(PublicationFilePOCO file)
        {
            // Downloads the file (or checks an existing copy); on failure it returns false and
            // nothing is opened.
            var result = await _downloadFileService.TryCheckFileAndDownload(file.FileLink, file.Name);

            if (!result.OperationSucceeded)
                return false;

            // The service result, together with the file name, is handed to the platform open-file
            // service.
            Mvx.IoCProvider.Resolve<IOpenFileService>().OpenFile(result.Result, file.Name);

            return true;
        }
        
        private async Task DroidSelectionError()
        {
            await AsyncAlertFromResources("FailedGetFile");
        }
        
        private async Task PhotoSelected(PublicationPhotoPOCO photo)
        {
            // The gallery receives every attachment photo URL and starts at the tapped photo's
            // index. The null checks fall back to a null list and index 0 when there is no file
            // information or no photos.
            await NavigationService.Navigate<ImageGalleryViewModel, ViewModelParameter>(
                new ViewModelParameter(new ImageGalleryParameter
                {
                    Title = VariantTitle,
                    ImageIds = FilesInformation?.Photos?.Select(x => x.OriginalImageUrl).ToList(),
                    SelectedPage = FilesInformation?.Photos?.IndexOf(photo) ?? 0,
                })
            );
        }
        
        private async Task OpenProfile(VotedMemberPOCO votedMember)
        {
            // A null member or one without an id is ignored.
            if (string.IsNullOrEmpty(votedMember?.Id))
                return;

            var profile = _profileService.Profile;
            // The signed-in user's own entry opens from the cached profile, with no fetch.
            if (profile != null && profile.Id == votedMember.Id)
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(profile.ToUserParameter()));
                return;
            }

            // Fetches the single profile by id; if the returned list is empty, FirstOrDefault
            // passes null into the parameter.
            var result = await _userFetchService.FetchProfilesAsync(new System.Collections.Generic.List<string> { votedMember.Id });

            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources("CouldntGetUserProfile");
                return;
            }

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                new ViewModelParameter(
                    new UserProfileViewModelParameter(result.Result.FirstOrDefault())
                )
            );
        }

        private async Task SelectVariant()
        {
            var result = await _publicationAnswerService.AnswerOnPublication(
                PublicationId,
                _variant.Id,
                PublicationsType.POLL
            );

            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.ErrorKey);
                return;
            }

            // Set as soon as the server accepts the vote, even when no percentages come back, so
            // the pre-check blocks another vote.
            IsVoted = true;

            if (result.Result.Answers == null) return;

            // The answer holds entries for every variant; only this variant's entry updates
            // Percents.
            var info = result.Result.Answers.FirstOrDefault(x => x.VariantId == _variant.Id);

            if (info == null) return;

            Percents = info.AnswersPercent;
            
            // Reloads the voter list only when this variant's entry was found. FillItemsSourceTask
            // takes Blocker itself.
            await FillItemsSourceTask();
        }
        
        private async Task<bool> SelectVariantPreCheck()
        {
            // Already voted: the command is refused silently, with no alert.
            if (IsVoted) return false;

            if (!CanAnswerPoll)
            {
                await AsyncAlertFromResources("publication_answer_forbidden");
                return false;
            }

            return true;
        }
    }
}
