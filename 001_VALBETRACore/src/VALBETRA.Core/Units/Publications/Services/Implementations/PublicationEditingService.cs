/*
 * Edits a publication or changes its status on the server, then mirrors a successful change
 * locally through the internal notification hub. Each method returns a TryResult that carries only
 * success and the API's error key. Hub calls happen only after the API reports success.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
	public class PublicationEditingService: IPublicationEditingService
	{
		private readonly IPublicationsApiService _publicationsApiService;
		private readonly IInternalNotificationHubService _internalNotificationHubService;

		public PublicationEditingService(IPublicationsApiService publicationsApiService, IInternalNotificationHubService internalNotificationHubService)
		{
			_publicationsApiService = publicationsApiService;
			_internalNotificationHubService = internalNotificationHubService;
		}

		/// <summary>
		/// The hub receives the publication as returned by the server, not the edit data that was
		/// sent.
		/// </summary>
		public async Task<TryResult<string>> EditPublication(EditPublicationData editPublicationData, List<PublicationFile> files)
		{
			var result = await _publicationsApiService.EditPublication(editPublicationData).ConfigureAwait(false);

			if (!result.OperationSucceeded)
			{
				return TryResult.Create(false, result.ErrorKey);
			}

			_internalNotificationHubService.PublicationEdited(result.Result);

			return TryResult.Create(true, result.ErrorKey);
		}

		/// <summary>
		/// Local handling runs only after the server confirms the status change. A failure leaves
		/// local state untouched.
		/// </summary>
		public async Task<TryResult<string>> ChangeStatus(string publicationId, PublicationStatus status)
		{
			var result = await _publicationsApiService.ChangePublicationStatus(publicationId, status).ConfigureAwait(false);

			if (!result.OperationSucceeded)
			{
				return TryResult.Create(false, result.ErrorKey);
			}

			LocalChangeStatus(publicationId, status);

			return TryResult.Create(true, result.ErrorKey);
		}

		/// <summary>
		/// Only DELETED has a local effect: a PublicationsDeleted notification with a one-element
		/// list. Any other status changes nothing locally.
		/// </summary>
		public void LocalChangeStatus(string publicationId, PublicationStatus status)
		{
			if (status == PublicationStatus.DELETED)
			{
				_internalNotificationHubService.PublicationsDeleted(new List<string> { publicationId });
			}
		}
	}
}
