/*
 * Takes a removed comment's id and the comment count it carries from a socket payload, tells the
 * internal notification hub the comment is gone, then passes the count on for that publication.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class CommentRemovedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var removedData = ((JToken)messageData.Data).ToObject<CommentRemovedData>();
            // Only the comment id is checked: a missing or empty one stops here, while
            // PublicationId and Count go on as received.
            if (string.IsNullOrEmpty(removedData?.CommentId))
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().CommentDeleted(removedData.CommentId);
            Mvx.IoCProvider.Resolve<ICommentsControllerService>().UpdatePublicationCommentsCount(new PublicationCommentsCount { Count = removedData.Count, PublicationId = removedData.PublicationId });
        }
    }
}
