/*
 * Wraps the messenger message endpoints. Each method builds a private REST URL from a
 * MessagingApiCommand and, where needed, the message id and paging values, then forwards one
 * request through IPrivateRestApiService and returns its task. Of these methods, only SendMessage
 * forwards a cancellation token, so the others run to completion once started.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Messenger.API.Implementations
{
    internal class MessagingApiService : IMessagingApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public MessagingApiService( IPrivateRestApiService privateRestAttemptService )
        {
            _privateRestApiService = privateRestAttemptService;
        }

        public Task< TryApiResult< List< MessageDTO > > > GetMessages( string conversationId, long startMessageIndex,
            int count,
            string messagesHash )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.GetMessages );

            // All lookup values travel in the POST body: the conversation id, the index to start
            // from, how many messages to return, and the messagesHash value.
            return _privateRestApiService
                .TryPostAsync< GetMessagesData, List< MessageDTO > >(
                    new GetMessagesData( conversationId, startMessageIndex, count, messagesHash ), restUrl );
        }

        public Task< TryApiResult< SendMessageResponse > > SendMessage( MessageEntity message, CancellationToken cancellationToken )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.SendMessage );

            // The entity is wrapped in SendMessageData for the body, and the cancellation token
            // lets a pending send be abandoned.
            return _privateRestApiService.TryPostAsync< SendMessageData, SendMessageResponse >( new SendMessageData( message ),
                restUrl, cancellationToken );
        }

        public Task< TryApiResult< ResponseStatus > > EditMessage( string text, string messageId )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.EditMessage,
                messageId );

            // The body is an anonymous object whose only member is text; the message id goes in
            // the URL.
            return _privateRestApiService.TryPutAsync( new { text }, restUrl );
        }

        public Task< TryApiResult< ResponseStatus > > DeleteMessage( string messageId )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.DeleteMessage,
                messageId );
            // An empty object is sent as the DELETE body; only the URL identifies the message.
            return _privateRestApiService.TryDeleteAsync< object >( new object(), restUrl );
        }

        public Task< TryApiResult< ConversationMessageStatusData > >
            UpdateMessageStatus( string messageId, MessageStatus status )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.UpdateMessageStatus,
                messageId );

            // The new status is wrapped in UpdateMessageStatusData, and the response carries
            // ConversationMessageStatusData.
            return _privateRestApiService
                .TryPostAsync< UpdateMessageStatusData, ConversationMessageStatusData >(
                    new UpdateMessageStatusData( status ), restUrl );
        }

        public Task< TryApiResult< GetMessageDetailsResponse > > GetMessageDetails( string messageId, int page = 0,
            int size = 20 )
        {
            // Paging defaults to page 0 and size 20, placed in the URL after the message id.
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.GetMessageDetails,
                messageId,
                page, size );

            return _privateRestApiService.TryGetAsync< GetMessageDetailsResponse >( restUrl );
        }
        public Task< TryApiResult< Likes > > SetLike( string messageId )
        {
            var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Messenger,
                MessagingApiCommand.AddLike,
                messageId );

            // A like is added with a GET to the AddLike command, and the response is read as
            // Likes.
            return _privateRestApiService.TryGetAsync< Likes >( restUrl );
        }
    }
}
