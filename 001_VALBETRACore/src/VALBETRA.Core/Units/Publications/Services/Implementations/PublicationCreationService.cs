/*
 * Creates a publication on the server and, once the server accepts it, announces the returned
 * publication through the internal notification hub. LocalAddPublication is the announce step on
 * its own; PublicationFetchService also uses it for publications fetched by id.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
	public class PublicationCreationService: IPublicationCreationService
	{
		private readonly IPublicationsApiService _publicationsApiService;
		private readonly IInternalNotificationHubService _internalNotificationHubService;

		public PublicationCreationService(IPublicationsApiService publicationsApiService, IInternalNotificationHubService internalNotificationHubService)
		{
			_publicationsApiService = publicationsApiService;
			_internalNotificationHubService = internalNotificationHubService;
		}

		/// <summary>
		/// The result carries only the success flag and the error key. The created publication
		/// reaches other code only through the hub notification.
		/// </summary>
		public async Task<TryResult<string>> AddPublication(AddPublicationData addPublicationData)
		{
			var result = await _publicationsApiService.AddPublication(addPublicationData).ConfigureAwait(false);

			if (!result.OperationSucceeded)
			{
				return TryResult.Create(false, result.ErrorKey);
			}

			// Passes the publication the server returned, not the input data, so listeners get
			// what the server produced.
			LocalAddPublication(result.Result);
			
			return TryResult.Create(true, result.ErrorKey);
		}

		public void LocalAddPublication(Publication publication)
		{
			_internalNotificationHubService.PublicationCreated(publication);
		}
	}
}
