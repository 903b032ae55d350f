using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Cars.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.Units.Services.Transport.Models.Billing;

namespace VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters
{
	public class TransportParameter
	{
		public OperationType OperationType;
		public UserTransportPOCO UserTransport;
	}
}
