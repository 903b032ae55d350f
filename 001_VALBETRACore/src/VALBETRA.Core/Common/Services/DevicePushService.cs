/*
 * Turns push-notification API results into TryResult values for registering a device, checking a
 * push token and sending a test push. A failed API call becomes an unsucceeded result instead of
 * an exception.
 */
namespace VALBETRA.Core.Common.Services
{
	using System.Net;
	using System.Threading.Tasks;
	using VALBETRA.Core.Common.Interfaces;
	using VALBETRA.Core.Common.Models;
	using VALBETRA.Core.Units.Authorization.API.Interfaces;
	using VALBETRA.Core.Units.Network.Enums;

	public class DevicePushService : IDevicePushService
	{
		private readonly IDevicePushApiService _devicePushApiService;

		public DevicePushService(IDevicePushApiService registerDeviceApiService)
		{
			_devicePushApiService = registerDeviceApiService;
		}

		public async Task<TryResult<ResponseStatus>> RegisterDeviceForPushNotifications(string pushToken)
		{
			TryApiResult<ResponseStatus> registerResult = await _devicePushApiService.RegisterDeviceForPushNotification(pushToken);
			if (!registerResult.OperationSucceeded)
			{
				return TryResult.Unsucceed<ResponseStatus>();
			}

			return TryResult.Create(true, registerResult.Result);
		}

		public async Task<TryResult<bool>> IsPushTokenValid(string pushToken)
		{
			HttpStatusCode response = (await _devicePushApiService.CheckPushTokenValidation(pushToken)).StatusCode;

			switch (response)
			{
				case HttpStatusCode.OK:
				case HttpStatusCode.BadRequest:
					// OK and BadRequest both count as a definite answer. OK gives a succeeded true
					// (token valid) and BadRequest a succeeded false (token invalid). Any other
					// status, such as 500, means validity is unknown.
					return TryResult.Create(true, response == HttpStatusCode.OK);
				default:
					return TryResult.Unsucceed<bool>();
			}
		}

		public async Task<TryResult<bool>> SendTestMessage(string pushToken)
		{
			TryApiResult<DTO.PushNotifications.SendTestPushResponse> response = await _devicePushApiService.SendTestPushNotification(pushToken);

			if (!response.OperationSucceeded)
			{
				return TryResult.Unsucceed<bool>();
			}

			// A call that went through but reports Success of 0 counts as a failure, the same as a
			// failed call.
			if (response.Result.Success == 0)
			{
				return TryResult.Unsucceed<bool>();
			}

			return TryResult.Create(true, true);
		}
	}
}
