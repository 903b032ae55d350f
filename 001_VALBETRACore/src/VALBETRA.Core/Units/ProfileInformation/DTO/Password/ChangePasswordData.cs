/*
 * Request body for a password change, holding the current and new passwords as public fields that
 * Json.NET writes as oldPassword and newPassword.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.DTO.Password
{
	public class ChangePasswordData
	{
		[JsonProperty(PropertyName = "oldPassword")]
		public string OldPassword;

		[JsonProperty(PropertyName = "newPassword")]
		public string NewPassword;

		public ChangePasswordData(string oldPassword, string newPassword)
		{
			OldPassword = oldPassword;
			NewPassword = newPassword;
		}
	}
}
