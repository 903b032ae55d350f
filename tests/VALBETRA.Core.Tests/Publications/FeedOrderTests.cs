/*
 * Checks the order that RangedCollection gives items under the publication and comment comparers.
 * The feed mixes polls and meetings as IPublicationData and expects meetings first, the later date
 * on top, followed by publications newest first. Comments are expected newest first by CreateTime.
 */
using System;
using System.Linq;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.Interfaces;
using VALBETRA.Core.Units.Publications.Models.POCO;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    [Collection(PublicationsHost.Collection)]
    public class FeedOrderTests
    {
        public FeedOrderTests() => new PublicationsHost();

        [Fact]
        public void Feed_PutsMeetingsFirst_ThenTheNewestPublications()
        {
            var older = PublicationsHost.Poll("older", 3);
            var newer = PublicationsHost.Poll("newer", 3);
            // Poll stamps each publication with a creation time one day back from now; moving one
            // 1000 ms later fixes which of the two is newer.
            newer.CreationDate = older.CreationDate + 1000;

            var feed = new RangedCollection<PublicationPOCO, IPublicationData>(new IPublicationData[]
            {
                older,
                new SimpleMeeting { Id = "early", Date = DateTime.Today },
                newer,
                new SimpleMeeting { Id = "late", Date = DateTime.Today.AddDays(2) }
            }, PublicationsComparer.Instance);

            // Meeting items carry their id under Meeting.Meeting and publications under Id, so the
            // selector takes whichever is present.
            Assert.Equal(new[] { "late", "early", "newer", "older" },
                feed.Select(x => x.Meeting?.Meeting.Id ?? x.Id));
        }

        [Fact]
        public void Comments_NewestComeFirst()
        {
            var comments = new RangedCollection<CommentPOCO, Comment>(
                new[] { 5L, 9L, 1L }.Select(t => new Comment { Id = t.ToString(), CreateTime = t, PublicationId = "p" }),
                CommentComparer.Instance);

            // CreateTime values 5, 9 and 1 come out as 9, 5, 1: descending time, so the newest
            // comment comes first.
            Assert.Equal(new[] { "9", "5", "1" }, comments.Select(x => x.Id));
        }
    }
}
