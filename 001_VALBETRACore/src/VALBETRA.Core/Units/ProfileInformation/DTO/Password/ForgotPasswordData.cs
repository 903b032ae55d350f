/*
 * Request body that completes a password reset, carrying the SMS code, the new password and the
 * reset operation id under camelCase JSON names.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.DTO.Password
{
	public class ForgotPasswordData
	{
		[JsonProperty(PropertyName = "newPassword")]
		public string NewPassword;
		[JsonProperty(PropertyName = "smsCode")]
		public string SmsCode;
		[JsonProperty(PropertyName = "operationId")]
		public string OperationId;

		/// <summary>
		/// The constructor takes smsCode first, unlike the field order.
		/// </summary>
		public ForgotPasswordData(string smsCode ,string newPassword , string operationId)
		{
			SmsCode = smsCode;
			NewPassword = newPassword;
			OperationId = operationId;
		}
	}
}
