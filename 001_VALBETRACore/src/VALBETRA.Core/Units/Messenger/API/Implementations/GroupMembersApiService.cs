/*
 * Wraps the messenger group-member endpoints. Each method builds a private REST URL from a
 * GroupMembersApiCommand and its path values, then forwards one request through
 * IPrivateRestApiService without further checks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Messenger.API.Implementations
{
	public class GroupMembersApiService : IGroupMembersApiService
	{
		private readonly IPrivateRestApiService _privateRestApiService;

		public GroupMembersApiService( IPrivateRestApiService privateRestApiService )
		{
			_privateRestApiService = privateRestApiService;
		}

		/// <summary>
		/// Page defaults to 0 and size to 20; both go into the URL, while groupId and query travel
		/// in the POST body.
		/// </summary>
		public Task< TryApiResult< PageableResponse< ConversationMember > >
			> SearchGroupMembers( string groupId, string query, int page = 0, int size = 20 )
		{
			var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
				ApiType.Messenger,
				GroupMembersApiCommand.SearchGroupMembers,
				page, size );

			return _privateRestApiService
				.TryPostAsync
				< SearchGroupMembersData, PageableResponse< ConversationMember > >(
					new SearchGroupMembersData( groupId, query ), restUrl );
		}

		public Task< TryApiResult< ResponseStatus > > AddConversationMembers(
			string conversationId, List< string > userIds )
		{
			var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
				ApiType.Messenger,
				GroupMembersApiCommand.AddConversationMembers,
				conversationId );

			// Adding uses PUT, with the user id list in the body and the conversation id in the
			// URL.
			return _privateRestApiService
				.TryPutAsync< EditGroupMembersData >(
					new EditGroupMembersData( userIds ), restUrl );
		}

		public Task< TryApiResult< ResponseStatus > > DeleteConversationMembers(
			string conversationId, List< string > userIds )
		{
			var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
				ApiType.Messenger,
				GroupMembersApiCommand.DeleteConversationMembers,
				conversationId );

			// Removal uses DELETE with the same body shape as adding, so the ids to remove are
			// sent in the request body rather than the URL.
			return _privateRestApiService
				.TryDeleteAsync< EditGroupMembersData >(
					new EditGroupMembersData( userIds ), restUrl );
		}

		public Task< TryApiResult< MemberLTO > > GetUserLto( string userId )
		{
			var restUrl = ServerUrlFactory.CreatePrivateRestUrl(
				ApiType.Messenger,
				GroupMembersApiCommand.GetUserLto,
				userId );

			// A plain GET keyed only by the user id in the URL.
			return _privateRestApiService
				.TryGetAsync< MemberLTO >(restUrl);
		}
	}
}
