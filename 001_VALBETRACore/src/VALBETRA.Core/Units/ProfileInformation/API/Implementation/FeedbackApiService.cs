/*
 * Sends a user's feedback text to the server. The text is wrapped in a request body and posted
 * through the private REST service to the feedback endpoint, and that service's task is returned
 * without being awaited.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.DTO.Feedback;

namespace VALBETRA.Core.Units.ProfileInformation.API.Implementation
{
	class FeedbackApiService : IFeedbackApiService
	{
		private readonly IPrivateRestApiService _privateRestApiService;

		public FeedbackApiService(IPrivateRestApiService privateRestAttemptService)
		{
			_privateRestApiService = privateRestAttemptService;
		}

		public Task<TryApiResult<Network.Enums.ResponseStatus>> AddFeedbackRequest(string messageText)
		{
			// The body serializes as a JSON object with one "message" field, and the text is
			// passed through as given, including empty or null.
			return _privateRestApiService.TryPostAsync<AddFeedbackRequestData>(
				new AddFeedbackRequestData(messageText), ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, FeedbackApiCommand.AddFeedback));
		}
	}
}
