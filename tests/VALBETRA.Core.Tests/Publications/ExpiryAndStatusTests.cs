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
        public void Poll_BeforeItsEnd_IsOpen_AndItsAuthorMayEditIt()
        {
            var poll = new PublicationPOCO();
            poll.Init(PublicationsHost.Poll("p", endsInDays: 2, "a", "b"));

            Assert.NotEqual(Translator.GetText("Publications.OpenPublication.PollEnded"), poll.PollStatus);
            Assert.Contains(System.DateTime.Now.AddDays(2).ToString("dd.MM.yyyy"), poll.PollStatus);
            Assert.True(poll.CanEdit());
        }

        [Fact]
        public void Poll_AfterItsEnd_IsEnded_AndCanNoLongerBeEdited()
        {
            var poll = new PublicationPOCO();
            poll.Init(PublicationsHost.Poll("p", endsInDays: -1, "a", "b"));

            Assert.Equal(Translator.GetText("Publications.OpenPublication.PollEnded"), poll.PollStatus);
            Assert.False(poll.CanEdit());
        }

        [Theory]
        [InlineData(PublicationStatus.DELETED, true)]
        [InlineData(PublicationStatus.ARCHIVED, false)]
        public async Task StatusChange_OnlyDeletionRemovesThePublication(PublicationStatus status, bool removed)
        {
            var deleted = new List<string>();
            PublicationsHost.Resolve<INotificationHubService>().OnPublicationsDeleted += (_, ids) => deleted.AddRange(ids);

            await new ChangePublicationStatusHandler().HandleMessageAsync(new SocketResponseData
            {
                Data = JToken.FromObject(new ChangePublicationStatusNotification { PublicationId = "p", Status = status })
            });

            Assert.Equal(removed ? new[] { "p" } : new string[0], deleted);
        }
    }
}
