/*
 * Bindable model of a voting publication's tally, built from a Publication and refreshed by
 * UpdateVotingAnswers. Both paths run CalculateCounts, which finds the FOR, AGAINST and ABSTAINED
 * entries by the variant ids in AppSettings, and then CheckActive. InitVotingVariants derives the
 * user's VoteValue from AnswerId and copies counts and percents into the four VotingVariantData
 * objects. The constructor fills those objects only for VOTING publications, while an update
 * always fills them. Field-backed properties raise change notifications through SetProperty; the
 * count and percent auto-properties do not.
 */
using System;
using System.Linq;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class VotingVariantsPOCO : MvxNotifyPropertyChanged
    {
        private int _votedMembersCount;
        
        private string _votedMembers = "0";

        private VoteValue _voteValue;

        private Verdict _votingVerdict;
        private string _votingVerdictString;
        private string _votingVerdictBoldPartString;

        private string _votingVerdictType;

        private bool _active;
        
        /// <summary>
        /// Created eagerly with their fixed VoteValue, so all four objects are non-null from
        /// construction even when InitVotingVariants never runs.
        /// </summary>
        private VotingVariantData _forVariantData = new VotingVariantData(VoteValue.FOR);
        private VotingVariantData _againstVariantData = new VotingVariantData(VoteValue.AGAINST);
        private VotingVariantData _abstainedVariantData = new VotingVariantData(VoteValue.ABSTAINED);
        private VotingVariantData _undefinedVariantData = new VotingVariantData(VoteValue.UNDEFINED);

        public VotingVariantsPOCO(Publication publication)
        {
            // publication must be non-null. EndDate must be set before VotingVerdict, because the
            // verdict setter formats EndDate into the UNDEFINED text. AnswerId and the apartments
            // flag must be set before InitVotingVariants, which reads them.
            EndDate = publication.EndDate;

            VotingVerdict = publication.Verdict;

            AnswerId = publication.AnswersData?.OwnAnswer;

            // A missing AnswersData gives false here and zero counts below.
            ParticipantsIsApartments = publication.AnswersData?.ParticipantsIsApartments ?? false;

            CalculateCounts(publication.AnswersData);

            SetVotingVerdictType(publication.VotingType);

            CheckActive();

            if (publication.Type == PublicationsType.VOTING)
            {
                InitVotingVariants();
            }
        }
        
        /// <summary>
        /// The counts and percents are plain auto-properties, so changing them raises no
        /// notification. Active and the variant data do not follow a change until CheckActive or
        /// InitVotingVariants runs.
        /// </summary>
        public int ForAnswerCount { get; set; }
        
        public int AgainstAnswerCount { get; set; }
        
        public int AbstainedAnswerCount { get; set; }
        
        public int UndefinedAnswerCount { get; set; }
        
        public double ForAnswerPercent { get; set; }
        
        public double AgainstAnswerPercent { get; set; }
        
        public double AbstainedAnswerPercent { get; set; }
        
        public double UndefinedAnswerPercent { get; set; }
        
        public int ParticipantsCount { get; set; }
        
        public bool ParticipantsIsApartments { get; set; }

        public long EndDate { get; set; }
        
        public string AnswerId { get; set; }

        /// <summary>
        /// The setter also notifies both derived strings, which have no backing field. For example,
        /// 4 gives VotedMembersCountSimpleString "4" and the translated VotesCount text followed by
        /// " 4".
        /// </summary>
        public int VotedMembersCount
        {
            get { return _votedMembersCount; }
            set
            {
                SetProperty(ref _votedMembersCount, value);
                
                RaisePropertyChanged(nameof(VotedMembersCountString));
                RaisePropertyChanged(nameof(VotedMembersCountSimpleString));
            }
        }

        public string VotedMembersCountString
        {
            get { return $"{Translator.GetText("Publications.OpenPublication.VotesCount")} {VotedMembersCount}"; }
        }

        public string VotedMembersCountSimpleString
        {
            get { return VotedMembersCount.ToString(); }
        }

        public string VotedMembers
        {
            get { return _votedMembers; }
            set
            {
                SetProperty(ref _votedMembers, value);
            }
        }
        
        public VoteValue VoteValue
        {
            get { return _voteValue; }
            set
            {
                SetProperty(ref _voteValue, value);
            }
        }

        /// <summary>
        /// The verdict strings are recomputed on every assignment, even when SetProperty finds the
        /// value unchanged.
        /// </summary>
        public Verdict VotingVerdict
        {
            get { return _votingVerdict; }
            set
            {
                SetProperty(ref _votingVerdict, value);

                // UNDEFINED shows its text plus the end date as dd.MM.yyyy, with the date alone as
                // the bold part. ACCEPTED gets its own pair of texts, and every other value falls
                // to the not-accepted pair.
                switch (value)
                {
                    case Verdict.UNDEFINED:
                        VotingVerdictString =
                          $"{Translator.GetText("Publications.Voting.VerdictUndefined")} {DateConvertor.UnixTimeStampToDateTime(EndDate):dd.MM.yyyy}";
                        VotingVerdictBoldPartString = $"{DateConvertor.UnixTimeStampToDateTime(EndDate):dd.MM.yyyy}";
                        break;
                    case Verdict.ACCEPTED:
                        VotingVerdictString = Translator.GetText("Publications.Voting.VerdictAccepted");
                        VotingVerdictBoldPartString = Translator.GetText("Publications.Voting.Bold.VerdictAccepted");
                        break;
                    default:
                        VotingVerdictString = Translator.GetText("Publications.Voting.VerdictNotAccepted");
                        VotingVerdictBoldPartString = Translator.GetText("Publications.Voting.Bold.VerdictNotAccepted");
                        break;
                }
            }
        }

        public string VotingVerdictString
        {
            get { return _votingVerdictString; }
            set
            {
                SetProperty(ref _votingVerdictString, value);
            }
        }
        
        public string VotingVerdictBoldPartString
        {
            get { return _votingVerdictBoldPartString; }
            set
            {
                SetProperty(ref _votingVerdictBoldPartString, value);
            }
        }

        public VotingVariantData ForVariantData
        {
            get { return _forVariantData; }
            set
            {
                SetProperty(ref _forVariantData, value);
            }
        }

        public VotingVariantData AgainstVariantData
        {
            get { return _againstVariantData; }
            set
            {
                SetProperty(ref _againstVariantData, value);
            }
        }

        public VotingVariantData AbstainedVariantData
        {
            get { return _abstainedVariantData; }
            set
            {
                SetProperty(ref _abstainedVariantData, value);
            }
        }

        public VotingVariantData UndefinedVariantData
        {
            get { return _undefinedVariantData; }
            set
            {
                SetProperty(ref _undefinedVariantData, value);
            }
        }

        public string VotingVerdictType
        {
            get { return _votingVerdictType; }
            set
            {
                SetProperty(ref _votingVerdictType, value);
            }
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                SetProperty(ref _active, value);
            }
        }

        /// <summary>
        /// True while no FOR, AGAINST or ABSTAINED answer is counted; members who did not answer
        /// are ignored. It is computed on each read, so it is the opposite of Active only while the
        /// counts are unchanged since CheckActive. For example, counts 0, 0 and 0 with 12 not
        /// answered give CanEdit true and Active false.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return (ForAnswerCount + AgainstAnswerCount + AbstainedAnswerCount) <= 0;
            }
        }

        /// <summary>
        /// The argument must be non-null; its AnswersData may be null, which zeroes every count.
        /// AnswerId is replaced only by a non-empty own answer, so an update without one keeps the
        /// user's earlier choice. Counts are computed first because InitVotingVariants and
        /// CheckActive read them.
        /// </summary>
        public void UpdateVotingAnswers(UpdatePublicationAnswers updateVotingVariantsCount)
        {
            if (!string.IsNullOrEmpty(updateVotingVariantsCount.AnswersData?.OwnAnswer))
            {
                AnswerId = updateVotingVariantsCount.AnswersData?.OwnAnswer;
            }

            CalculateCounts(updateVotingVariantsCount.AnswersData);

            InitVotingVariants();

            CheckActive();
        }

        /// <summary>
        /// Each variant takes the first Answers entry whose VariantId equals its AppSettings id. A
        /// null answers data, a null list or a missing entry gives 0. VotedMembersCount sums only
        /// the three answered variants, so 3 for, 1 against, 0 abstained and 6 not answered give 4.
        /// </summary>
        private void CalculateCounts(PublicationAnswersData answersData)
        {
            ForAnswerCount = answersData?.Answers?
                .FirstOrDefault(x => x.VariantId == AppSettings.VotingForVariantId)?.AnswersCount 
                             ?? 0;

            AgainstAnswerCount = answersData?.Answers?
                .FirstOrDefault(x => x.VariantId == AppSettings.VotingAgainstVariantId)?.AnswersCount 
                                 ?? 0;

            AbstainedAnswerCount = answersData?.Answers?
                .FirstOrDefault(x => x.VariantId == AppSettings.VotingAbstainedVariantId)?.AnswersCount
                                   ?? 0;
            
            // Members who did not answer come from a separate total, not from the Answers list.
            UndefinedAnswerCount = answersData?.NotAnsweredCount ?? 0;

            ForAnswerPercent = answersData?.Answers?
                .FirstOrDefault(x => x.VariantId == AppSettings.VotingForVariantId)?.AnswersPercent ?? 0;

            AgainstAnswerPercent = answersData?.Answers?
                .FirstOrDefault(x => x.VariantId == AppSettings.VotingAgainstVariantId)?.AnswersPercent ?? 0;

            AbstainedAnswerPercent = answersData?.Answers?
                .FirstOrDefault(x => x.VariantId == AppSettings.VotingAbstainedVariantId)?.AnswersPercent ?? 0;

            UndefinedAnswerPercent = answersData?.NotAnsweredPercent ?? 0;

            VotedMembersCount = ForAnswerCount + AgainstAnswerCount + AbstainedAnswerCount;
        }

        /// <summary>
        /// A null or unlisted voting type gives an empty label.
        /// </summary>
        private void SetVotingVerdictType(VotingType? votingType)
        {
            switch (votingType)
            {
                case VotingType.BY_COUNT:
                    VotingVerdictType = Translator.GetText("OpenPublicationByApartmentsCountString");
                    break;
                case VotingType.BY_SQUARE:
                    VotingVerdictType = Translator.GetText("OpenPublicationBySquareString");
                    break;
                case VotingType.BY_WEIGHT:
                    VotingVerdictType = Translator.GetText("OpenPublicationByWeightString");
                    break;
                default:
                    VotingVerdictType = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Active is true when the FOR, AGAINST and ABSTAINED counts sum to more than zero.
        /// </summary>
        private void CheckActive()
        {
            Active = ForAnswerCount + AgainstAnswerCount + AbstainedAnswerCount > 0;
        }

        private void InitVotingVariants()
        {
            // The four checks are independent ifs. An AnswerId that is non-empty but matches none
            // of the three ids leaves VoteValue unchanged, which on first use is the enum's
            // default.
            if (string.IsNullOrEmpty(AnswerId))
            {
                VoteValue = VoteValue.UNDEFINED;
            }
            if (AnswerId == AppSettings.VotingForVariantId)
            {
                VoteValue = VoteValue.FOR;
            }
            if (AnswerId == AppSettings.VotingAgainstVariantId)
            {
               VoteValue = VoteValue.AGAINST;
            }
            if (AnswerId == AppSettings.VotingAbstainedVariantId)
            {
                VoteValue = VoteValue.ABSTAINED;
            }

            // Percent and count are copied as they were computed. Counts are stored as strings, so
            // 3 becomes "3", and every variant gets the same apartments flag.
            ForVariantData.IsApartmentsVoting = ParticipantsIsApartments;
            ForVariantData.Percent = ForAnswerPercent;
            ForVariantData.PersonCount = ForAnswerCount.ToString();

            AgainstVariantData.IsApartmentsVoting = ParticipantsIsApartments;
            AgainstVariantData.Percent = AgainstAnswerPercent;
            AgainstVariantData.PersonCount = AgainstAnswerCount.ToString();

            AbstainedVariantData.IsApartmentsVoting = ParticipantsIsApartments;
            AbstainedVariantData.Percent = AbstainedAnswerPercent;
            AbstainedVariantData.PersonCount = AbstainedAnswerCount.ToString();

            UndefinedVariantData.IsApartmentsVoting = ParticipantsIsApartments;
            UndefinedVariantData.Percent = UndefinedAnswerPercent;
            UndefinedVariantData.PersonCount = UndefinedAnswerCount.ToString();
        }
    }
}
