/*
 * Navigation parameter that passes a password-reset operation id and a phone number to a view
 * model.
 */
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters
{
	public class ForgotPasswordViewModelParameter
	{
		public string OperationId { get; set; }
		public string PhoneNumber { get; set; }
	}
}
