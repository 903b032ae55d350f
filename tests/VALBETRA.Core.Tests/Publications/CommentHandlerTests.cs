/*
 * Checks that the comment socket handlers update an open comment list only for its own
 * publication. The constructor installs a fresh container, and PublicationCommentViewModel is
 * built from it and prepared with publication id "pub". Added and removed notifications are then
 * passed through the handlers as serialized socket payloads, and the view model's items and count
 * are read back.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Handlers;
using VALBETRA.Core.Handlers.Publications;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.ViewModels.Publications;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    [Collection(PublicationsHost.Collection)]
    public class CommentHandlerTests
    {
        /// <summary>
        /// The host is built only for its side effect of replacing Mvx.IoCProvider, so each test
        /// gets a new container and the instance itself is discarded.
        /// </summary>
        public CommentHandlerTests() => new PublicationsHost();

        [Fact]
        public async Task CommentAddedAndRemoved_ReachTheOpenComments_OfThatPublicationOnly()
        {
            var comments = MvvmCross.Mvx.IoCProvider.IoCConstruct<PublicationCommentViewModel>();
            comments.Prepare(new ViewModelParameter("pub"));

            await Handle(new CommentAddedHandler(), new AddCommentNotification { Count = 1, Comment = Comment("c1", "pub") });
            // A comment for "other" carrying Count 7 must neither appear in the "pub" list nor
            // change its count.
            await Handle(new CommentAddedHandler(), new AddCommentNotification { Count = 7, Comment = Comment("x", "other") });

            Assert.Equal(new[] { "c1" }, comments.ItemsSource.Select(x => x.Id));
            Assert.Equal(1, comments.CommentsCount);

            // The removal's Count of 0 is the value the list's CommentsCount is expected to take.
            await Handle(new CommentRemovedHandler(), new CommentRemovedData { CommentId = "c1", PublicationId = "pub", Count = 0 });

            Assert.Empty(comments.ItemsSource);
            Assert.Equal(0, comments.CommentsCount);
        }

        /// <summary>
        /// Wraps the notification as a JToken the way a socket message arrives, so the handler
        /// parses it exactly as it does for live traffic.
        /// </summary>
        private static Task Handle(BaseSocketHandler handler, object data) =>
            handler.HandleMessageAsync(new SocketResponseData { Data = JToken.FromObject(data) });

        /// <summary>
        /// A minimal text comment for the given publication, with a fixed author and creation time.
        /// </summary>
        private static Comment Comment(string id, string publicationId) => new Comment
        {
            Id = id,
            PublicationId = publicationId,
            MessageType = ContentType.TEXT,
            Payload = "text " + id,
            CreateTime = 1,
            UserInfo = new CommentUser { Id = "author", ShortName = "A" }
        };
    }
}
