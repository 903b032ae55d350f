/*
 * Wraps the two messenger endpoints that change a conversation's settings. Each builds a private
 * REST URL with the conversation id in its path, sends the new values in the body, and returns the
 * private REST service's task directly.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Messenger.API.Implementations
{
    public class GroupSettingsApiService : IGroupSettingsApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public GroupSettingsApiService( IPrivateRestApiService privateRestApiService )
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task< TryApiResult< ResponseStatus > > ChangeConversationNotificationSettings(
            string conversationId, bool notification )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                GroupSettingsApiCommand.ChangeConversationNotificationSettings,
                conversationId );

            // Uses PUT; the bool is wrapped in ChangeConversationNotificationSettingsData, so it
            // is sent as an object rather than a bare value.
            return _privateRestApiService
                .TryPutAsync< ChangeConversationNotificationSettingsData >(
                    new ChangeConversationNotificationSettingsData( notification ), restUrl );
        }

        public Task< TryApiResult< ResponseStatus > > UpdateConversationSettings(
            UpdateConversationSettingsData updateConversationSettingsData )
        {
            // The conversation id is read from the settings object itself, so a null argument
            // throws here. The same object, id included, is then sent again as the POST body.
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                GroupSettingsApiCommand.UpdateConversationSettings,
                updateConversationSettingsData.ConversationId );

            return _privateRestApiService
                .TryPostAsync< UpdateConversationSettingsData >(
                    updateConversationSettingsData, restUrl );
        }
    }
}
