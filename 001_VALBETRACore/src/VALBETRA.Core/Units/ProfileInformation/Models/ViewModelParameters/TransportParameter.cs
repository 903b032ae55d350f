/*
 * Navigation parameter that pairs an operation type with the vehicle entry it applies to, for
 * passing between view models.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;

namespace VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters
{
	public class TransportParameter
	{
		public OperationType OperationType;
		public UserTransportPOCO UserTransport;
	}
}
