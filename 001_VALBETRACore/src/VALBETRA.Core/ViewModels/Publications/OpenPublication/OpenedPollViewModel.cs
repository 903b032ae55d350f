/*
 * The view model for an opened poll builds one VariantPOCO per publication variant. From the
 * answer data it fills in each variant's vote count, percentage and whether it is the user's own
 * choice, and it decides whether the poll can still be edited or answered. After loading, hub
 * events for answers and for added, changed and deleted variants keep the collection current. Each
 * handler is attached in the constructor and detached in OnDestroy. Tapping a variant either opens
 * its details directly or offers a choice between opening it and voting for it. A vote goes
 * through a CanAnswerPoll pre-check before the answer service is called.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;
using Plugin.Media;

namespace VALBETRA.Core.ViewModels.Publications.OpenPublication
{
    public class OpenedPollViewModel : BaseOpenPublicationViewModel
    {
        private readonly IPublicationActionsService _publicationActionsService;
        private readonly IPublicationAnswerService _publicationAnswerService;

        /// <summary>
        /// A semaphore with a count of one is used only by OnVariantDeleted, so overlapping delete
        /// events remove items one at a time.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1);

        private MvxObservableCollection<VariantPOCO> _variantsItemsSource;

        private int _votedMembersCount;

        private string _pollStatus;

        public OpenedPollViewModel(
            IProfileService profileService,
            IPublicationActionsService publicationActionsService,
            IPublicationEditingService publicationEditingService,
            IPublicationAnswerService publicationAnswerService,
            IPublicationViewService publicationViewService,
            IPermissionsService permissionsService,
            IDownloadFileService downloadFileService)
            : base(profileService, publicationEditingService, publicationViewService,
                permissionsService, downloadFileService)
        {
            _publicationActionsService = publicationActionsService;
            _publicationAnswerService = publicationAnswerService;

            NotificationHubService.OnUpdatePublicationAnswers += UpdatePublicationAnswers;
            NotificationHubService.OnVariantAdded += OnVariantAdded;
            NotificationHubService.OnVariantChanged += OnVariantsChanged;
            NotificationHubService.OnVariantDeleted += OnVariantDeleted;

            // The Android command takes a list position and resolves it to an item; the other
            // commands take the VariantPOCO itself. Voting is guarded by VoteVariantPreCheck.
            DroidShowPublicationVariantCommand = ServerCommandWrapperService.GetParallelCommand<int>(DroidShowPublicationVariant);
            ShowPublicationVariantCommand = ServerCommandWrapperService.GetParallelCommand<VariantPOCO>(OpenVariant);
            OpenVariantCommand = ServerCommandWrapperService.GetParallelCommand<VariantPOCO>(NavigateToVariant);
            VoteVariantCommand =
                ServerCommandWrapperService.GetWithBusyCommand<VariantPOCO>(VoteVariant, VoteVariantPreCheck);
        }

        public override bool ShowVotesCount => true;

        public string AnswerId { get; set; }

        public MvxObservableCollection<VariantPOCO> VariantsItemsSource
        {
            get => _variantsItemsSource;
            set => SetProperty(ref _variantsItemsSource, value);
        }

        public int VotedMembersCount
        {
            get => _votedMembersCount;
            // The two count strings are computed from this value, so their change notifications
            // are raised by hand after every set.
            set
            {
                SetProperty(ref _votedMembersCount, value);
                RaisePropertyChanged(() => VotedMembersCountString);
                RaisePropertyChanged(() => VotedMembersCountSimpleString);
            }
        }

        /// <summary>
        /// With a count of 12, this gives the localized votes label followed by " 12".
        /// </summary>
        public string VotedMembersCountString => $"{GetText("Publications.OpenPublication.VotesCount")} {VotedMembersCount}";
        public string VotedMembersCountSimpleString => VotedMembersCount.ToString();

        /// <summary>
        /// Set once in InitPublication, from the actions service, based on the group and the
        /// publication type.
        /// </summary>
        public bool CanAnswerPoll { get; set; }

        public string PollStatus
        {
            get => _pollStatus;
            set => SetProperty(ref _pollStatus, value);
        }

        public ICommand DroidShowPublicationVariantCommand { get; }
        public ICommand ShowPublicationVariantCommand { get; }
        public ICommand OpenVariantCommand { get; }
        public ICommand VoteVariantCommand { get; }

        protected override async Task InitPublication()
        {
            await base.InitPublication();

            // Variants must be built first: UpdatePollAnswer returns early while
            // VariantsItemsSource is null, and CheckCanEdit sums over it.
            InitOpenVariants();
            UpdatePollAnswer(Publication.AnswersData);
            CanAnswerPoll = _publicationActionsService.CanAnswerPublication(Publication.GroupId, Publication.Type);
            // EndDate is converted from a Unix timestamp. A future end date shows the localized
            // date label with dd.MM.yyyy, and a past one shows the ended text.
            PollStatus = EndDate.UnixTimeStampToDateTime() > DateTime.Now
                ? $"{GetText("Publications.OpenPublication.PollDate")} {EndDate.UnixTimeStampToDateTime():dd.MM.yyyy}"
                : GetText("Publications.OpenPublication.PollEnded");
            
            CheckCanEdit();
        }

        protected override void CheckCanEdit()
        {
            // Editing needs all three conditions: the publication is the user's own, no answers
            // have been recorded across the variants, and the end date has not passed. A single
            // answer on any variant makes this false.
            CanEditPublication = IsMinePublication && VariantsItemsSource.Sum(x => x.AnswersCount) <= 0 &&
                                 EndDate.UnixTimeStampToDateTime() > DateTime.Now;
        }

        protected override async void OnPublicationEdited(object sender, Publication publicationDetails)
        {
            base.OnPublicationEdited(sender, publicationDetails);

            // After the base has handled the edit, the variants are rebuilt from the edited
            // publication inside the parallel wrapper.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                InitOpenVariants();

                return;
            });
        }

        private void UpdatePublicationAnswers(object sender, UpdatePublicationAnswers updatePublicationAnswers)
        {
            // The hub event can concern any publication, so only a matching id is applied.
            if (Publication.Id != updatePublicationAnswers.PublicationId)
                return;

            UpdatePollAnswer(updatePublicationAnswers.AnswersData);
        }

        /// <summary>
        /// Applies answer totals to the existing items. When the collection or the answers list is
        /// null, nothing changes. A total of zero changes only the editing flag and leaves the
        /// items untouched. Otherwise each item is matched by VariantId. Example: OwnAnswer "b"
        /// with answers a:3 (60) and b:2 (40) gives a total of 5, a not voted with 3, b voted with
        /// 2, and an unmatched variant c reset to 0.
        /// </summary>
        public void UpdatePollAnswer(PublicationAnswersData answerData)
        {
            if (VariantsItemsSource == null || answerData?.Answers == null)
                return;

            try
            {
                AnswerId = answerData.OwnAnswer;

                VotedMembersCount = answerData.Answers.Sum(x => x.AnswersCount);

                if (VotedMembersCount == 0)
                {
                    // Here editing depends only on ownership; the end date is not checked, unlike
                    // in CheckCanEdit.
                    CanEditPublication = IsMinePublication;

                    return;
                }

                foreach (var variant in VariantsItemsSource)
                {
                    var answer = answerData.Answers.FirstOrDefault(x => x.VariantId == variant.Id);

                    if (answer == null)
                    {
                        variant.IsVoted = false;
                        variant.AnswersCount = 0;
                        variant.PercentValue = 0;
                    }
                    else
                    {
                        variant.IsVoted = answer.VariantId == AnswerId;
                        variant.AnswersCount = answer.AnswersCount;
                        // Percentages are taken as sent in the answer data, not computed from the
                        // counts.
                        variant.PercentValue = answer.AnswersPercent;
                    }

                    // Once any vote exists, every variant is marked active, whether or not it has
                    // answers of its own.
                    variant.Active = true;
                }

                // A poll with at least one vote is never editable.
                CanEditPublication = false;
            }
            finally
            {
                // This runs in finally, so the notification is raised even on the early returns.
                RaisePropertyChanged(() => VariantsItemsSource);
            }
        }

        private void InitOpenVariants()
        {
            // Replaces the whole collection with new items, so vote data applied to the old items
            // is not carried over.
            VariantsItemsSource = new MvxObservableCollection<VariantPOCO>(
                Publication.Variants.Select(x => new VariantPOCO(x)));
        }

        /// <summary>
        /// Matches on the variant id alone, without checking the publication id. It waits on the
        /// semaphore before running the removal inside the parallel wrapper.
        /// </summary>
        private async void OnVariantDeleted(object sender, string variantId)
        {
            await _blocker.WaitAsync();

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (string.IsNullOrEmpty(variantId) || VariantsItemsSource == null)
                    return;

                var variant = VariantsItemsSource?.FirstOrDefault(x => x.Id == variantId);

                VariantsItemsSource.Remove(variant);
                await RaisePropertyChanged(() => VariantsItemsSource);
            });

            _blocker.Release();
        }

        private void OnVariantAdded(object sender, PublicationVariantData variant)
        {
            if (Publication.Id != variant.PublicationId)
                return;

            // Unlike deletion and change, an addition is checked against the publication id. The
            // pushed data is cast to Variant before it is wrapped.
            VariantsItemsSource?.Add(new VariantPOCO((Variant)variant));

            RaisePropertyChanged(() => VariantsItemsSource);
        }

        private void OnVariantsChanged(object sender, PublicationVariantData publicationVariant)
        {
            var item = VariantsItemsSource?.FirstOrDefault(x => x.Id == publicationVariant.Id);

            if (item == null)
                return;

            // Refreshes the matching item in place from the pushed data instead of replacing it in
            // the collection.
            item.Init(publicationVariant);

            RaisePropertyChanged(() => VariantsItemsSource);
        }

        private void OpenVariant(VariantPOCO item)
        {
            // A variant that is already voted for, or a poll whose end date is before the current
            // UTC time, goes straight to the details screen.
            if (item.IsVoted || Publication.EndDate < DateConvertor.GetCurrentTimeInUtc)
            {
                OpenVariantCommand?.Execute(item);

                return;
            }

            var items = new System.Collections.Generic.List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = GetText("OpenVariantTitleString"),
                    Id = 0,
                    Command = OpenVariantCommand
                },
                new SelectorItem
                {
                    Text = GetText("Publications.Variant.SelectVariant"),
                    Id = 1,
                    Command = VoteVariantCommand
                },
            };

            // The selector offers opening (id 0) and voting (id 1). The chosen entry and the
            // tapped item are handed to MakeChoose, with the variant title as the heading.
            UserInteractionService.Selector(items,
                selector => { MakeChoose(selector, item); }, item.Title,
                GetText("CancelString"));
        }

        private void DroidShowPublicationVariant(int position)
        {
            // A position outside the collection makes the indexer throw
            // ArgumentOutOfRangeException.
            var item = VariantsItemsSource[position];

            OpenVariant(item);
        }

        private async Task NavigateToVariant(VariantPOCO variant)
        {
            // The details screen receives the variant together with its vote state, its
            // percentage, the answer permission and whether the poll has finished.
            var testViewModelParameter = new ViewModelParameter(new OpenPublicationVariantParameter
            {
                Variant = variant.Variant,
                IsVoted = variant.IsVoted,
                Percents = variant.PercentValue,
                CanAnswerPoll = CanAnswerPoll,
                IsPollFinished = Publication.EndDate < DateConvertor.GetCurrentTimeInUtc,
                PublicationId = Publication.Id
            });

            await
                NavigationService.Navigate<OpenPublicationVariantViewModel, ViewModelParameter>(
                    testViewModelParameter);
        }

        private async Task VoteVariant(VariantPOCO variant)
        {
            // Voting again for the variant already chosen does nothing.
            if (variant.IsVoted)
                return;

            var resultApi =
                await _publicationAnswerService.AnswerOnPublication(Publication.Id, variant.Id,
                    PublicationsType.POLL);

            // A failed call shows the alert for the returned error key. Local counts are not
            // changed here; they change only when UpdatePollAnswer runs.
            if (!resultApi.OperationSucceeded)
                await AsyncAlertFromResources(resultApi.ErrorKey);
        }

        private async Task<bool> VoteVariantPreCheck()
        {
            if (CanAnswerPoll)
                return true;

            // A user who is not allowed to answer sees a resource alert, and returning false stops
            // the vote.
            await AsyncAlertFromResources("publication_answer_forbidden");

            return false;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // All four hub handlers attached in the constructor are detached here.
            NotificationHubService.OnUpdatePublicationAnswers -= UpdatePublicationAnswers;
            NotificationHubService.OnVariantAdded -= OnVariantAdded;
            NotificationHubService.OnVariantChanged -= OnVariantsChanged;
            NotificationHubService.OnVariantDeleted -= OnVariantDeleted;
        }
    }
}
