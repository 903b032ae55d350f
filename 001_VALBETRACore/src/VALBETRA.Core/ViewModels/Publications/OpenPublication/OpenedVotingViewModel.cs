/*
 * Shows an opened voting publication with fixed FOR, AGAINST and ABSTAINED choices, on top of
 * BaseOpenPublicationViewModel. InitPublication builds VotingVariants from the loaded Publication,
 * works out whether the user may answer, and recomputes edit rights. Live answer changes arrive
 * through a notification hub event that the constructor subscribes and OnDestroy removes. Tapping
 * a choice either opens its voter list directly or offers a selector between the voter list and
 * voting. Both paths map the choice to a variant id taken from AppSettings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Publications.OpenPublication
{
    public class OpenedVotingViewModel : BaseOpenPublicationViewModel
    {
        private readonly IPublicationActionsService _publicationActionsService;
        private readonly IPublicationAnswerService _publicationAnswerService;
        
        private bool _canAnswerVoting;
        
        public OpenedVotingViewModel(IProfileService profileService,
            IPublicationActionsService publicationActionsService,
            IPublicationEditingService publicationEditingService,
            IPublicationAnswerService publicationAnswerService,
            IPublicationViewService publicationViewService,
            IPermissionsService permissionsService,
            IDownloadFileService downloadFileService
        ) : base(profileService, publicationEditingService, publicationViewService, permissionsService, downloadFileService)
        {
            _publicationActionsService = publicationActionsService;
            _publicationAnswerService = publicationAnswerService;
        
            // Subscribed for the view model's lifetime and removed in OnDestroy, so the hub stops
            // calling a destroyed instance.
            NotificationHubService.OnUpdatePublicationAnswers += UpdateVotingAnswers;
        
            ShowPublicationVariantCommand = ServerCommandWrapperService.GetParallelCommand<VoteValue>(ShowPublicationVariant);
            VotedMembersCommand = ServerCommandWrapperService.GetParallelCommand<VoteValue>(ShowVotedMembers);
            VoteCommand = ServerCommandWrapperService.GetParallelCommand<VoteValue>(Vote);
        }
        
        public override bool ShowVotesCount => true;

        #region Properties
        
        public VotingVariantsPOCO VotingVariants { get; set; }
        
        public bool CanAnswerVoting
        {
            get => _canAnswerVoting;
            set => SetProperty(ref _canAnswerVoting, value);
        }

        #endregion
        
        #region Commands
        
        public ICommand ShowPublicationVariantCommand { get; }
        public ICommand VotedMembersCommand { get; }
        public ICommand VoteCommand { get; }
        
        #endregion

        protected override async Task InitPublication()
        {
            await base.InitPublication();

            VotingVariants = new VotingVariantsPOCO(Publication);
            CanAnswerVoting = _publicationActionsService.CanAnswerPublication(Publication.GroupId, Publication.Type);
        
            CheckCanEdit();
        }
        
        /// <summary>
        /// Editing is allowed only for the user's own publication, when VotingVariants permits it
        /// and no verdict is set. It is rechecked after init and after every live answer update,
        /// because those updates change VotingVariants.
        /// </summary>
        protected override void CheckCanEdit() => CanEditPublication = IsMinePublication && VotingVariants.CanEdit && VotingVariants.VotingVerdict == Verdict.UNDEFINED;

        private void UpdateVotingAnswers(object sender, UpdatePublicationAnswers updateVotingVariantsCount
        )
        {
            // Ignores updates that arrive before the publication loads or that belong to another
            // publication.
            if (Publication == null || VotingVariants == null || Publication.Id != updateVotingVariantsCount.PublicationId) return;

            VotingVariants.UpdateVotingAnswers(updateVotingVariantsCount);

            CheckCanEdit();
        }
        
        private void ShowPublicationVariant(VoteValue value)
        {
            // Tapping the user's current vote, an undefined value, or any choice once a verdict
            // exists goes straight to the voter list, with no vote option.
            if (value == VotingVariants.VoteValue || value == VoteValue.UNDEFINED || Publication.Verdict != Verdict.UNDEFINED)
            {
                VotedMembersCommand?.Execute(value);
                return;
            }

            var selectors = new List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = GetText("OpenVotedMembersList"),
                    Id = 0,
                    Command = VotedMembersCommand,
                },
                new SelectorItem
                {
                    Text = GetText("Publications.Variant.SelectVariant"),
                    Id = 1,
                    Command = VoteCommand,
                }
            };

            // The chosen selector item and the tapped value are passed to MakeChoose; the texts
            // are the title and cancel captions.
            UserInteractionService.Selector(
                selectors,
                selector => MakeChoose(selector, value),
                GetText("ChooseActionString"),
                GetText("CancelString")
            );
        }

        private async Task ShowVotedMembers(VoteValue value)
        {
            string variantId = null;

            // Any value without a case here, such as UNDEFINED, leaves variantId null, yet
            // navigation still happens with a null VariantId.
            switch (value)
            {
                case VoteValue.ABSTAINED:
                    variantId = AppSettings.VotingAbstainedVariantId;
                    break;
                case VoteValue.FOR:
                    variantId = AppSettings.VotingForVariantId;
                    break;
                case VoteValue.AGAINST:
                    variantId = AppSettings.VotingAgainstVariantId;
                    break;
            }

            await NavigationService.Navigate<VotedMembersViewModel, ViewModelParameter>(
                new ViewModelParameter(new VotedMembersParameter
                    {PublicationId = Publication.Id, VariantId = variantId, VoteValue = value}));
        }

        private async Task Vote(VoteValue value)
        {
            // Choosing the current vote again does nothing.
            if (VotingVariants.VoteValue == value)
                return;

            if (!CanAnswerVoting)
            {
                await AsyncAlertFromResources("publication_answer_forbidden");
                return;
            }

            string variantId = null;

            switch (value)
            {
                case VoteValue.ABSTAINED:
                    variantId = AppSettings.VotingAbstainedVariantId;
                    break;
                case VoteValue.FOR:
                    variantId = AppSettings.VotingForVariantId;
                    break;
                case VoteValue.AGAINST:
                    variantId = AppSettings.VotingAgainstVariantId;
                    break;
            }

            // An unmapped value stops here, before any request is sent.
            if (string.IsNullOrEmpty(variantId))
                return;

            var result = await _publicationAnswerService.AnswerOnPublication(
                Publication.Id,
                variantId,
                PublicationsType.VOTING
            );

            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.ErrorKey);
                return;
            }

            // Only the user's local choice is updated here; the counts are not changed by this
            // method.
            VotingVariants.VoteValue = value;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the handler added in the constructor.
            NotificationHubService.OnUpdatePublicationAnswers -= UpdateVotingAnswers;
        }
    }
}
