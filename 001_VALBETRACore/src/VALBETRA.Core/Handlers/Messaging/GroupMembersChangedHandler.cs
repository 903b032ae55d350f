/*
 * Handles a socket event reporting group membership changes. The member count is updated for every
 * payload that has a conversation id. If the current user's profile id is among the changed users,
 * the user's own active flag is set as well. When the group is the open conversation, listeners
 * receive the count and that flag.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    public class GroupMembersChangedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var message = ((JToken)messageData.Data).ToObject<GroupMembersChangedData>();
            if (string.IsNullOrEmpty(message?.ConversationId))
            {

                return;
            }

            await Mvx.IoCProvider.Resolve<IConversationMembersOperationService>().UpdateMembersCount(message.ConversationId, message.MembersCount).ConfigureAwait(false);

            // This stays null unless the current user is among the changed users; in that case it
            // is true only when the status is ACTIVE and false for any other status.
            bool? isActive = null;
            // A null id list counts as not containing the user.
            if (message.UserIds?.Contains(Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id) ?? false) 
            {
                isActive = message.Status == Common.Enums.Status.ACTIVE;
                await Mvx.IoCProvider.Resolve<IConversationMembersOperationService>().UpdateOwnActiveInConversation(message.ConversationId, isActive.Value).ConfigureAwait(false);
            }

            if (Mvx.IoCProvider.Resolve<IOpenedConversationService>().ConversationId != message.ConversationId) 
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().GroupMembersChanged(new ConversationMembersChanged 
            { 
                ConversationId = message.ConversationId,
                Active = isActive,
                MembersCount = message.MembersCount
            });
        }
    }
}
