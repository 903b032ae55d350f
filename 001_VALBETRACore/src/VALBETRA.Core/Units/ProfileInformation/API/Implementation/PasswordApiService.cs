/*
 * Covers password flows against the authorization API: changing a known password, requesting a
 * reset, and completing a reset. Each call posts a small body through the private REST service to
 * a URL built from a password command. It returns either an AuthorizationResponse or OperationData
 * result. Completing a reset needs an operation id, which ForgotPassword sends together with the
 * SMS code and the new password.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.DTO.Password;

namespace VALBETRA.Core.Units.ProfileInformation.API.Implementation
{
	public class PasswordApiService : IPasswordApiService
	{
		private readonly IPrivateRestApiService _privateRestApiService;

		public PasswordApiService(IPrivateRestApiService privateRestApiService)
		{
			_privateRestApiService = privateRestApiService;
		}

		public Task<TryApiResult<AuthorizationResponse>> ChangePassword(string oldPassword, string newPassword)
		{
			return _privateRestApiService.TryPostAsync<ChangePasswordData, AuthorizationResponse>(
				new ChangePasswordData(oldPassword, newPassword),
				ServerUrlFactory.CreatePrivateRestUrl(ApiType.Authorization, PasswordApiCommand.ChangePassword));
		}

		public Task<TryApiResult<AuthorizationResponse>> ForgotPassword(string smsCode, string newPassword, string operationId)
		{
			// Arguments reach the body constructor in the order smsCode, newPassword, operationId,
			// matching its parameter order rather than its field order.
			return _privateRestApiService.TryPostAsync<ForgotPasswordData, AuthorizationResponse>(
				new ForgotPasswordData(smsCode, newPassword, operationId),
				ServerUrlFactory.CreatePrivateRestUrl(ApiType.Authorization, PasswordApiCommand.ForgotPassword));
		}

		public Task<TryApiResult<OperationData>> ForgotPasswordRequest()
		{
			// An empty object is posted because this request has no fields, while the
			// two-type-parameter overload still takes a body argument.
			return _privateRestApiService.TryPostAsync<object, OperationData>(
				new object(),
				ServerUrlFactory.CreatePrivateRestUrl(ApiType.Authorization, PasswordApiCommand.ForgotPasswordRequest));
		}
	}
}
