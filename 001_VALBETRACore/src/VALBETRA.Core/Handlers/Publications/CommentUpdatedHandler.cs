/*
 * Handles a socket event updating a comment. Listeners get the updated comment, and then the
 * comments service receives the payload's count for that comment's publication.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class CommentUpdatedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var notification = ((JToken)messageData.Data).ToObject<AddCommentNotification>();
            // Without a comment there is no publication id, so both steps are skipped.
            if (notification?.Comment == null)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().CommentUpdated(notification.Comment);
            // The count comes from the payload, not from counting comments locally.
            Mvx.IoCProvider.Resolve<ICommentsControllerService>().UpdatePublicationCommentsCount(new PublicationCommentsCount { Count = notification.Count, PublicationId = notification.Comment.PublicationId });
        }
    }
}
