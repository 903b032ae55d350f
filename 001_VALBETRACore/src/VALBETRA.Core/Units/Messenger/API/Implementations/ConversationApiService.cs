/*
 * Wraps the messenger conversation endpoints. Each method builds a private REST URL from
 * ApiType.Messenger, a ConversationApiCommand and any path values, then forwards a single GET,
 * POST or DELETE through IPrivateRestApiService and returns that task without awaiting it. No
 * method adds checks, retries or caching, so results and failures are whatever the private REST
 * service reports.
 */
using System.Collections.Generic;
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
    public class ConversationApiService : IConversationApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public ConversationApiService( IPrivateRestApiService privateRestApiService )
        {
            _privateRestApiService = privateRestApiService;
        }

        /// <summary>
        /// One conversation id goes into the URL, and one conversation's data comes back.
        /// </summary>
        public Task< TryApiResult< GetConversationResponseData > > GetConversations( string conversationId )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.GetConversation,
                conversationId );

            return _privateRestApiService.TryGetAsync< GetConversationResponseData >( restUrl );
        }

        /// <summary>
        /// Paging values go into the URL and lastUpdated into the POST body, so the same timestamp
        /// can be walked page by page.
        /// </summary>
        public Task< TryApiResult< ConversationPageableResponse > > SyncConversations( long lastUpdated, int page, int size )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.SyncConversations,
                page, size );

            // The per-conversation message count is fixed at 100 here, unlike
            // SyncConversationsWithMessages, which takes it from the caller.
            var messagesCount = 100;
            return _privateRestApiService
                .TryPostAsync< GetNewConversationsData, ConversationPageableResponse >(
                    new GetNewConversationsData( lastUpdated, messagesCount ), restUrl );
        }

        public Task< TryApiResult< ConversationPageableResponse > > SyncConversationsWithMessages( long lastUpdated,
            int page, int size, int messagesPageCount )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.SyncConversationsWithMessages,
                page, size );

            // Same request shape as SyncConversations with a different command; messagesPageCount
            // replaces the fixed 100.
            return _privateRestApiService.TryPostAsync< GetNewConversationsData, ConversationPageableResponse >(
                new GetNewConversationsData( lastUpdated, messagesPageCount ), restUrl );
        }

        public Task< TryApiResult< List< GetConversationResponseData > > > GetConversationsDifference(
            ConversationDifferenceData conversationDifferenceData )
        {
            // No path values are used: the whole ConversationDifferenceData travels in the body,
            // and a list of conversations comes back.
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.GetConversationsDifference );

            return _privateRestApiService
                .TryPostAsync< ConversationDifferenceData, List< GetConversationResponseData > >(
                    conversationDifferenceData, restUrl );
        }

        public Task< TryApiResult< GetConversationResponseData > > CreateConversation(
            CreateConversationSettingsData conversationSettings )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.CreateConversation );
            return _privateRestApiService
                .TryPostAsync< CreateConversationSettingsData, GetConversationResponseData >(
                    conversationSettings, restUrl );
        }

        public Task< TryApiResult< ResponseStatus > > DeleteConversation( string conversationId )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.DeleteConversation,
                conversationId );

            // An empty object is sent as the DELETE body; the conversation is identified only by
            // the id in the URL.
            return _privateRestApiService.TryDeleteAsync< object >( new object(), restUrl );
        }

        public Task< TryApiResult< ResponseStatus > > ClearConversation( string conversationId )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                ConversationApiCommand.ClearConversation,
                conversationId );

            // Clearing uses POST with an empty object body, whereas deletion uses DELETE.
            return _privateRestApiService.TryPostAsync< object >( new object(), restUrl );
        }
    }
}
