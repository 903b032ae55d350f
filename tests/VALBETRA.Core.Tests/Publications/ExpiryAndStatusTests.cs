/*
 * Checks how a poll reports its end and how status changes act on the feed. Poll status and
 * editability are read from PublicationPOCO objects initialised with one poll ending in two days
 * and one that ended a day ago. Status changes are pushed through ChangePublicationStatusHandler
 * while the test collects the ids that the notification hub reports as deleted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Handlers.Publications;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    [Collection(PublicationsHost.Collection)]
    public class ExpiryAndStatusTests
    {
        public ExpiryAndStatusTests() => new PublicationsHost();

        [Fact]
        public void Poll_IsOpenAndEditableByItsAuthorUntilItsEnd_ThenEnded()
        {
            var open = new PublicationPOCO();
            open.Init(PublicationsHost.Poll("p", endsInDays: 2, "a", "b"));
            var ended = new PublicationPOCO();
            ended.Init(PublicationsHost.Poll("p", endsInDays: -1, "a", "b"));

            // Poll sets EndDate from DateTime.Now plus the given days, so the expected dd.MM.yyyy
            // text uses the same two-day offset.
            Assert.Contains(System.DateTime.Now.AddDays(2).ToString("dd.MM.yyyy"), open.PollStatus);
            Assert.True(open.CanEdit());
            Assert.Equal(Translator.GetText("Publications.OpenPublication.PollEnded"), ended.PollStatus);
            Assert.False(ended.CanEdit());
        }

        [Theory]
        [InlineData(PublicationStatus.DELETED, true)]
        [InlineData(PublicationStatus.ARCHIVED, false)]
        public async Task StatusChange_OnlyDeletionRemovesThePublication(PublicationStatus status, bool removed)
        {
            var deleted = new List<string>();
            // Collects every id the hub raises as deleted; this hub comes from the fresh container
            // that this case's constructor installed.
            PublicationsHost.Resolve<INotificationHubService>().OnPublicationsDeleted += (_, ids) => deleted.AddRange(ids);

            await new ChangePublicationStatusHandler().HandleMessageAsync(new SocketResponseData
            {
                Data = JToken.FromObject(new ChangePublicationStatusNotification { PublicationId = "p", Status = status })
            });

            // DELETED yields ["p"], while ARCHIVED yields no ids at all.
            Assert.Equal(removed ? new[] { "p" } : new string[0], deleted);
        }
    }
}
