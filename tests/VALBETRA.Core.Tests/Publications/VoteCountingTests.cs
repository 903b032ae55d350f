/*
 * Checks how votes become the numbers shown for votings and polls. Two tests build
 * VotingVariantsPOCO directly from a Publication and check percents, person counts, the own vote,
 * editability and activity. The third initialises a three-variant PublicationPOCO poll and applies
 * answers through UpdatePollAnswer. Each test installs a fresh PublicationsHost through the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    [Collection(PublicationsHost.Collection)]
    public class VoteCountingTests
    {
        public VoteCountingTests() => new PublicationsHost();

        [Fact]
        public void Voting_TakesPercentsAndCountsPerVariant_AndKnowsTheOwnVote()
        {
            // An ACCEPTED voting whose own answer is "against", with 6 for, 3 against and 1 not
            // answered.
            var voting = new VotingVariantsPOCO(new Publication
            {
                Type = PublicationsType.VOTING,
                Verdict = Verdict.ACCEPTED,
                AnswersData = new PublicationAnswersData
                {
                    OwnAnswer = AppSettings.VotingAgainstVariantId,
                    NotAnsweredCount = 1,
                    NotAnsweredPercent = 10,
                    Answers = new List<AnswerData>
                    {
                        new AnswerData { VariantId = AppSettings.VotingForVariantId, AnswersCount = 6, AnswersPercent = 59.996 },
                        new AnswerData { VariantId = AppSettings.VotingAgainstVariantId, AnswersCount = 3, AnswersPercent = 30 }
                    }
                }
            });

            Assert.Equal(VoteValue.AGAINST, voting.VoteValue);
            // 59.996 is expected to show as 60, so the percent is rounded to a whole number.
            Assert.Equal(60, voting.ForVariantData.Percent);
            Assert.Equal(30, voting.AgainstVariantData.Percent);
            // No abstained entry exists in Answers, so its percent is 0.
            Assert.Equal(0, voting.AbstainedVariantData.Percent);
            // The undefined variant takes NotAnsweredPercent, 10.
            Assert.Equal(10, voting.UndefinedVariantData.Percent);
            // PersonCount is text that starts with the count followed by a space.
            Assert.StartsWith("6 ", voting.ForVariantData.PersonCount);
            // 6 for plus 3 against gives 9; the one member who did not answer is not counted.
            Assert.Equal(9, voting.VotedMembersCount);
            // This voting has answers and cannot be edited; the unanswered voting below can be.
            Assert.False(voting.CanEdit);
            // Active is true for this ACCEPTED voting and false for the unanswered NOT_ACCEPTED
            // one below.
            Assert.True(voting.Active);
        }

        [Fact]
        public void Voting_WithoutAnswers_CanBeEdited_AndHasNoVote()
        {
            // No AnswersData at all: the vote stays UNDEFINED.
            var voting = new VotingVariantsPOCO(new Publication { Type = PublicationsType.VOTING, Verdict = Verdict.NOT_ACCEPTED });

            Assert.Equal(VoteValue.UNDEFINED, voting.VoteValue);
            Assert.True(voting.CanEdit);
            Assert.False(voting.Active);
        }

        [Fact]
        public void Poll_MarksTheChosenVariant_AndSumsTheVotes()
        {
            var publication = PublicationsHost.Poll("poll", endsInDays: 3, "a", "b", "c");
            var poco = new PublicationPOCO();
            poco.Init(publication);

            // The own answer is b; variant c has no entry in Answers.
            poco.UpdatePollAnswer(new PublicationAnswersData
            {
                OwnAnswer = "b",
                Answers = new List<AnswerData>
                {
                    new AnswerData { VariantId = "a", AnswersCount = 1, AnswersPercent = 25 },
                    new AnswerData { VariantId = "b", AnswersCount = 3, AnswersPercent = 75 }
                }
            });

            var variants = poco.VariantsItemsSource.ToDictionary(x => x.Id);
            Assert.True(variants["b"].IsVoted);
            Assert.False(variants["a"].IsVoted);
            // A percent of 75 is shown as "75%".
            Assert.Equal("75%", variants["b"].PercentString);
            // A variant missing from the answers gets a count of 0.
            Assert.Equal(0, variants["c"].AnswersCount);
            // 1 plus 3 gives 4 voted members.
            Assert.Equal(4, poco.VotedMembersCount);
            // The poll still ends in three days, yet with answers present it is no longer
            // editable.
            Assert.False(poco.CanEdit());
        }
    }
}
