/*
 * Bindable entry for one of the user's vehicles, filled from a Transport. Equals rests only on the
 * car id, while NeedUpdate compares the brand, model and color ids and the registration number.
 * This lets the same car be matched and then refreshed when its details change.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Units.ProfileInformation.Models.POCO
{
	public class UserTransportPOCO :RangedCollectionPOCO<Transport>
	{
		public override string Id { get; set; }
		public string RegistrationNumber { get; set; }
		public TransportBrand TransportBrand { get; set; }
		public TransportModel TransportModel { get; set; }
		public TransportColor TransportColor { get; set; }

		/// <summary>
		/// Brand and model must both be set, because a null one throws when this is read.
		/// </summary>
		public string CarFullName => TransportBrand.Name + " " + TransportModel.Name;

		public override void Init(Transport transport)
		{
			Id = transport.UserCarId;
			RegistrationNumber = transport.RegistrationNumber;
			TransportBrand = transport.Brand;
			TransportModel = transport.Model;
			TransportColor = transport.Color;
		}

		public override bool NeedUpdate(Transport transport)
		{
			// Null-conditional access counts a missing brand on both sides as equal, and a brand
			// missing on only one side as a change.
			if (TransportBrand?.Id != transport?.Brand?.Id) return true;
			if (TransportModel?.ModelId != transport?.Model?.ModelId) return true;
			if (TransportColor?.ColorId != transport?.Color?.ColorId) return true;
			if (RegistrationNumber != transport?.RegistrationNumber) return true;

			return false;
		}

		public override bool Equals(Transport transport)
		{
			return Id == transport.UserCarId;
		}
	}
}
