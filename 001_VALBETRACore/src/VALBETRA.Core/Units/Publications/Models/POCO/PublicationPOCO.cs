/*
 * Wraps one feed item for data binding. Init accepts either a Publication or a SimpleMeeting. A
 * Publication has its fields copied, display flags derived from its type and photos and, for
 * polls, variant rows built and answer counts applied to them. A SimpleMeeting is only wrapped in
 * a MeetingPOCO. The source Publication is kept and changed together with the bound properties by
 * the rate, answer and variant methods, so both keep matching values. Equals matches incoming data
 * to this item by Id, NeedUpdate reports whether it changed, and the commands either publish
 * messenger messages carrying this item or, for likes, toggle locally and call the rate service.
 */
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.Interfaces;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class PublicationPOCO : RangedCollectionPOCO<IPublicationData>
    {
        /// <summary>
        /// Source object for every update method below. It stays null when the item wraps a
        /// meeting.
        /// </summary>
        public Publication Publication { get; set; }
        
        public override string Id { get; set; }
        public PublicationsType PublicationsType { get; set; }
        /// <summary>
        /// Unix timestamp, turned into a DateTime through DateConvertor.UnixTimeStampToDateTime for
        /// the poll status and the poll edit window.
        /// </summary>
        public long EndDate { get; set; }
        /// <summary>
        /// Display text produced by DateConvertor, not a value to compute with.
        /// </summary>
        public string CreationTime { get; set; }
        /// <summary>
        /// Variant id of the current user's own answer, set in UpdatePollAnswer.
        /// UpdatePublicationAnswers falls back to it when an incoming update has no OwnAnswer.
        /// </summary>
        public string AnswerId { get; set; }
        /// <summary>
        /// ShowLikes and ShowVotesCount are set only by SetBottomViewInfo and raise no change
        /// notification, so they are read as they stand after Init.
        /// </summary>
        public bool ShowLikes { get; set; }
        public bool ShowVotesCount { get; set; }
        public bool IsAnnouncement { get; set; }

        public AuthorInformation AuthorInformation { get; set; }
        public VotingVariantsPOCO VotingVariants { get; set; }

        private string _publicationTitle;
        public string PublicationTitle
        {
            get => _publicationTitle;
            set => SetProperty(ref _publicationTitle, value);
        }

        private string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        private List<PublicationPhotoPOCO> _photos;
        public List<PublicationPhotoPOCO> Photos
        {
            get => _photos;
            set => SetProperty(ref _photos, value);
        }

        private int _viewsCount;
        public int ViewsCount
        {
            get => _viewsCount;
            set
            {
                // The two count strings have no backing field, so their changes are raised here by
                // hand along with the count.
                SetProperty(ref _viewsCount, value);
                RaisePropertyChanged(nameof(ViewsCountString));
                RaisePropertyChanged(nameof(ViewsCountSimpleString));
            }
        }
        /// <summary>
        /// Reads as the translated label, keyed by the property name, then the number, e.g. label
        /// and 12 become "label 12".
        /// </summary>
        public string ViewsCountString => $"{Translator.GetText(nameof(ViewsCountString))} {ViewsCount}";
        public string ViewsCountSimpleString => ViewsCount.ToString();

        private int _commentsCount;
        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                SetProperty(ref _commentsCount, value);
                RaisePropertyChanged(nameof(CommentsCountString));
                RaisePropertyChanged(nameof(CommentsCountSimpleString));
            }
        }

        private bool _commentsEnabled;
        public bool CommentsEnabled
        {
            get => _commentsEnabled;
            set => SetProperty(ref _commentsEnabled, value);
        }
        
        public string CommentsCountString => $"{Translator.GetText(nameof(CommentsCountString))} {CommentsCount}";
        public string CommentsCountSimpleString => CommentsCount.ToString();

        private int _likeCount;
        public int LikeCount
        {
            get => _likeCount;
            set => SetProperty(ref _likeCount, value);
        }

        private RateType _likeValue;
        public RateType LikeValue
        {
            get => _likeValue;
            set => SetProperty(ref _likeValue, value);
        }

        /// <summary>
        /// Starts empty rather than null, so CanEdit's Sum gives 0 before any variants exist.
        /// InitPublicationVariants replaces the whole collection instead of filling it.
        /// </summary>
        private MvxObservableCollection<VariantPOCO> _variantsItemsSource = new MvxObservableCollection<VariantPOCO>();
        public MvxObservableCollection<VariantPOCO> VariantsItemsSource
        {
            get => _variantsItemsSource;
            set => SetProperty(ref _variantsItemsSource, value);
        }

        private int _votedMembersCount;
        public int VotedMembersCount
        {
            get => _votedMembersCount;
            set
            {
                SetProperty(ref _votedMembersCount, value);
                RaisePropertyChanged(nameof(VotedMembersCountString));
                RaisePropertyChanged(nameof(VotedMembersCountSimpleString));
            }
        }
        /// <summary>
        /// The label comes from a fixed resource key, unlike the views and comments strings, whose
        /// key is the property name.
        /// </summary>
        public string VotedMembersCountString => $"{Translator.GetText("Publications.OpenPublication.VotesCount")} {VotedMembersCount}";
        public string VotedMembersCountSimpleString => VotedMembersCount.ToString();

        private string _pollStatus;
        public string PollStatus
        {
            get => _pollStatus;
            set => SetProperty(ref _pollStatus, value);
        }

        private bool _showInfoLine;
        public bool ShowInfoLine
        {
            get => _showInfoLine;
            set => SetProperty(ref _showInfoLine, value);
        }

        private MeetingPOCO _meeting;
        public MeetingPOCO Meeting
        {
            get => _meeting;
            set => SetProperty(ref _meeting, value);
        }

        /// <summary>
        /// Order matters here: SetBottomViewInfo and CheckBottomInfoLine read PublicationsType and
        /// Photos, so they run after those are set. SetPollStatus needs EndDate, and
        /// UpdatePollAnswer needs the rows that InitPublicationVariants has just built.
        /// </summary>
        public override void Init(IPublicationData publicationData)
        {
            if (publicationData is Publication publication)
            {
                Publication = publication;
                Id = publication.Id;
                PublicationsType = publication.Type;
                EndDate = publication.EndDate;
                CreationTime = DateConvertor.AppropriateStringChatList(publication.CreationDate);
                AuthorInformation = new AuthorInformation(publication);
                IsAnnouncement = PublicationsType == PublicationsType.ANNOUNCEMENT;
                // Title and description are stored trimmed, so NeedUpdate sees an incoming title
                // with leading or trailing spaces as changed.
                PublicationTitle = publication.Title?.Trim();
                Description = publication.Description?.Trim();
                ViewsCount = publication.ViewsCount;
                CommentsCount = publication.CommentsCount;
                CommentsEnabled = publication.CommentsEnabled;
                LikeCount = publication.LikeCount;
                // With no answer data the like state is UNDEFINED, which LikeCommand treats as not
                // liked.
                LikeValue = publication.AnswersData?.LikeValue ?? RateType.UNDEFINED;
                // Only IMG attachments become photos. A null attachment list leaves Photos null,
                // which CheckBottomInfoLine treats the same as no photos.
                Photos = publication.Attachments?.Where((x) => x.DocumentType == Associations.Enums.DocumentType.IMG)
                                                 .Select((x) => new PublicationPhotoPOCO(x))
                                                 .ToList();
            
                // Built for every publication type, since CanEdit and NeedUpdate read its verdict
                // and edit flag.
                VotingVariants = new VotingVariantsPOCO(publication);

                SetBottomViewInfo();
                CheckBottomInfoLine();

                if (PublicationsType == PublicationsType.POLL)
                {
                    SetPollStatus();
                    InitPublicationVariants(publication.Variants);
                    UpdatePollAnswer(publication.AnswersData);
                }
            }

            if (publicationData is SimpleMeeting meeting)
            {
                Meeting = new MeetingPOCO(meeting);
            }
        }
        /// <summary>
        /// Announcements and discussions show likes. Every other type, polls and votings included,
        /// shows the vote count instead.
        /// </summary>
        private void SetBottomViewInfo()
        {
            if ((PublicationsType == PublicationsType.ANNOUNCEMENT) ||
                (PublicationsType == PublicationsType.DISCUSSION))
            {
                ShowLikes = true;
                ShowVotesCount = false;
                return;
            }

            ShowLikes = false;
            ShowVotesCount = true;
        }
        /// <summary>
        /// The info line shows only for types other than poll and voting that have no photos. A
        /// discussion with two photos gets false, and one with none gets true.
        /// </summary>
        private void CheckBottomInfoLine()
        {
            if ((PublicationsType == PublicationsType.POLL) || 
                (PublicationsType == PublicationsType.VOTING))
            {
                ShowInfoLine = false;
                return;
            }

            if ((Photos == null) || (Photos.Count == 0))
            {
                ShowInfoLine = true;
                return;
            }

            ShowInfoLine = false;
        }
        /// <summary>
        /// Compares against local DateTime.Now. A future end date gives the "PollDate" label with
        /// the date as dd.MM.yyyy, and any other gives the "PollEnded" text.
        /// </summary>
        private void SetPollStatus()
        {
            if (DateConvertor.UnixTimeStampToDateTime(EndDate) > DateTime.Now)
            {
                PollStatus = $"{Translator.GetText("Publications.OpenPublication.PollDate")} {DateConvertor.UnixTimeStampToDateTime(EndDate):dd.MM.yyyy}";
                return;
            }

            PollStatus = $"{Translator.GetText("Publications.OpenPublication.PollEnded")}";
        }

        /// <summary>
        /// An update without OwnAnswer gets the stored AnswerId written into it, so the user's
        /// earlier choice survives. The answers then replace the source's AnswersData. Votings hand
        /// the update to VotingVariants, and all other types go through UpdatePollAnswer.
        /// </summary>
        public void UpdatePublicationAnswers(UpdatePublicationAnswers updatePublicationAnswers)
        {
            if (string.IsNullOrEmpty(updatePublicationAnswers.AnswersData.OwnAnswer))
                updatePublicationAnswers.AnswersData.OwnAnswer = AnswerId;

            Publication.AnswersData = updatePublicationAnswers.AnswersData;
            
            if (PublicationsType == PublicationsType.VOTING)
            {
                VotingVariants.UpdateVotingAnswers(updatePublicationAnswers);
                return;
            }
            
            UpdatePollAnswer(updatePublicationAnswers.AnswersData);
        }
        /// <summary>
        /// Announcements and discussions are always editable, and votings while VotingVariants
        /// allows it and no verdict is set. A poll is editable only with no answers on any variant
        /// and an end date still ahead: counts 0 and 0 give true, counts 1 and 0 give false. Any
        /// other type gives false.
        /// </summary>
        public bool CanEdit()
        {
            if ((PublicationsType == PublicationsType.ANNOUNCEMENT) ||
                (PublicationsType == PublicationsType.DISCUSSION))
                return true;

            if (PublicationsType == PublicationsType.VOTING)
                return VotingVariants.CanEdit && 
                       VotingVariants.VotingVerdict == Verdict.UNDEFINED;

            if (PublicationsType == PublicationsType.POLL)
                return (VariantsItemsSource.Sum((x) => x.AnswersCount) <= 0) &&
                       (DateConvertor.UnixTimeStampToDateTime(EndDate) > DateTime.Now);

            return false;
        }


        /// <summary>
        /// Returns true when the title, description, LastUpdated or verdict differs, or when the
        /// attachment lists differ regardless of order. For polls it also compares variant titles
        /// as unordered sets, and it returns true when either side's variants are null. Input that
        /// is not a Publication, such as a meeting, always counts as needing an update.
        /// </summary>
        public override bool NeedUpdate(IPublicationData publicationData)
        {
            if (publicationData is Publication publication)
            {
                if ((publication.Title != PublicationTitle) ||
                    (publication.Description != Description) || 
                    !publication.Attachments.UnorderedEqual(Publication.Attachments) ||
                    (publication.LastUpdated != Publication.LastUpdated) ||
                    (publication.Verdict != VotingVariants.VotingVerdict))
                    return true;

                if (publication.Type == PublicationsType.POLL)
                {
                    if ((publication.Variants != null) && (VariantsItemsSource != null))
                        return !publication.Variants.Select((x) => x.Title).UnorderedEqual(VariantsItemsSource.Select((x) => x.Title));

                    return true;
                }

                return false;
            }

            return true;
        }
        /// <summary>
        /// A Publication matches on Id, and a meeting matches on the wrapped meeting's Id. Any
        /// other data returns false.
        /// </summary>
        public override bool Equals(IPublicationData publicationData)
        {
            if (publicationData is Publication publication)
                return publication.Id == Id;

            if (publicationData is SimpleMeeting meeting)
                return meeting.Id == Meeting?.Meeting?.Id;

            return false;
        }


        /// <summary>
        /// The like count always goes to both the bound property and the source. The like value
        /// changes only when the update carries one, and the source keeps it only if it already has
        /// AnswersData.
        /// </summary>
        public void UpdateRate(PublicationRateData publicationRate)
        {
            LikeCount = publicationRate.LikeCount;
            Publication.LikeCount = publicationRate.LikeCount;

            if (!publicationRate.Value.HasValue)
                return;

            LikeValue = publicationRate.Value.Value;
            if (Publication.AnswersData != null)
                Publication.AnswersData.LikeValue = publicationRate.Value.Value;
        }

        /// <summary>
        /// Nothing changes without a variants collection or answers. With a total of 0 votes the
        /// rows stay as they are and are not set Active. Otherwise each row takes its matching
        /// answer, or zeros if none. Example: A has 3 votes at 60 and B has 2 at 40, own answer B:
        /// VotedMembersCount is 5 and only B is IsVoted.
        /// </summary>
        public void UpdatePollAnswer(PublicationAnswersData answerData)
        {
            if ((VariantsItemsSource == null) || answerData?.Answers == null)
                return;

            AnswerId = answerData.OwnAnswer;
            VotedMembersCount = answerData.Answers.Sum((x) => x.AnswersCount);
            
            if (VotedMembersCount == 0)
                return;

            foreach (VariantPOCO variant in VariantsItemsSource)
            {
                AnswerData answer = answerData.Answers.FirstOrDefault((x) => x.VariantId == variant.Id);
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
                    variant.PercentValue = answer.AnswersPercent;
                }

                variant.Active = true;
            }
        }

        /// <summary>
        /// A null or empty list keeps the current rows rather than clearing them.
        /// </summary>
        public void InitPublicationVariants(List<Variant> variants)
        {
            if ((variants == null) || (variants.Count == 0))
                return;

            VariantsItemsSource = new MvxObservableCollection<VariantPOCO>(variants.Select((x) => new VariantPOCO(x)));
        }
        /// <summary>
        /// Creates the source list on first use, then appends to both the source and the bound
        /// rows.
        /// </summary>
        public void AddPublicationVariant(Variant variant)
        {
            if (Publication.Variants == null)
                Publication.Variants = new List<Variant>();

            Publication.Variants.Add(variant);
            VariantsItemsSource?.Add(new VariantPOCO(variant));
        }
        /// <summary>
        /// Proceeds only when a row with this Id exists. It re-inits that row, then replaces the
        /// source entry at the same index, or appends the variant if the source lacks it.
        /// </summary>
        public void EditPublicationVariant(Variant variant)
        {
            VariantPOCO editingVariant = VariantsItemsSource?.FirstOrDefault((x) => x.Id == variant.Id);
            if (editingVariant == null)
                return;

            editingVariant.Init(variant);

            Variant publicationVariant = Publication.Variants.FirstOrDefault((x) => x.Id == variant.Id);
            if (publicationVariant == null)
                Publication.Variants.Add(variant);
            else
                Publication.Variants[Publication.Variants.IndexOf(publicationVariant)] = variant;
        }
        /// <summary>
        /// An unknown id does nothing. The row is removed first, then the source entry if one is
        /// found.
        /// </summary>
        public void DeleteVariant(string variantId)
        {
            VariantPOCO editingVariant = VariantsItemsSource?.FirstOrDefault((x) => x.Id == variantId);
            if (editingVariant == null)
                return;

            VariantsItemsSource.Remove(editingVariant);

            Variant publicationVariant = Publication.Variants.FirstOrDefault((x) => x.Id == variantId);
            if (publicationVariant == null)
                return;

            Publication.Variants.Remove(publicationVariant);
        }


        private MvxCommand _likeCommand;
        /// <summary>
        /// Ignored for polls and votings. It toggles between UNDEFINED and LIKE, changing the count
        /// and value before the service call so the view updates at once, and the count never drops
        /// below zero. Any other RateType does nothing, and the source's LikeCount is left for
        /// UpdateRate.
        /// </summary>
        public ICommand LikeCommand => _likeCommand ?? (_likeCommand = new MvxCommand(async () =>
        {
            if ((PublicationsType == PublicationsType.POLL) || (PublicationsType == PublicationsType.VOTING))
                return;

            if (LikeValue == RateType.UNDEFINED)
            {
                LikeCount++;
                LikeValue = RateType.LIKE;

                await Mvx.IoCProvider.Resolve<IPublicationRateService>().RatePublication(Id, LikeValue);
            }
            else if (LikeValue == RateType.LIKE)
            {
                if (LikeCount > 0)
                    LikeCount--;

                LikeValue = RateType.UNDEFINED;

                await Mvx.IoCProvider.Resolve<IPublicationRateService>().RatePublication(Id, LikeValue);
            }
        }));

        private MvxCommand _variantClickCommand;
        /// <summary>
        /// This and the following commands only publish a messenger message, passing this item as
        /// both constructor arguments.
        /// </summary>
        public ICommand VariantClickCommand => _variantClickCommand ?? (_variantClickCommand = new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenPublicationFromVariantClick(this, this));
        }));

        private MvxCommand _openCommentsCommand;
        public ICommand OpenCommentsCommand => _openCommentsCommand ?? (_openCommentsCommand = new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenPublicationCommentsMessage(this, this));
        }));

        private MvxCommand _openLikedUsersCommand;
        public ICommand OpenLikedUsersCommand => _openLikedUsersCommand ?? (_openLikedUsersCommand = new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenPublicationLikedUsersMessage(this, this));
        }));

        private MvxCommand _openViewedUsersCommand;
        public ICommand OpenViewedUsersCommand => _openViewedUsersCommand ?? (_openViewedUsersCommand = new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenPublicationViewedUsersMessage(this, this));
        }));
    }
}
