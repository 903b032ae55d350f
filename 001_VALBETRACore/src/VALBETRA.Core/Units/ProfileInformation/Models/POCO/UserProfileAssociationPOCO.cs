/*
 * Builds the display form of a user's association from its DTO, copying the basic fields and
 * composing a multi-line bulleted address. An address set directly on the association takes
 * priority; otherwise each building's address is listed in turn. When apartments exist, the
 * address line stays plain and each apartment follows as its own bullet line. Without apartments,
 * the address itself gets the bullet.
 */
using System.Linq;
using System.Text;
using MvvmCross.ViewModels;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Users.DTO;

namespace VALBETRA.Core.Units.ProfileInformation.Models.POCO
{
	public class UserProfileAssociationPOCO : MvxNotifyPropertyChanged
	{
		public UserProfileAssociationPOCO(UserProfileAssociation userProfileAssociation)
		{
			LogoLink = userProfileAssociation.LogoLink;
			Name = userProfileAssociation.Name;
			Neighbour = userProfileAssociation.Neighbour;
			Position = userProfileAssociation.Position;
			AssociationType = userProfileAssociation.AssociationType;
			// Extra details are shown when the user is a neighbour or holds a non-empty position.
			WithAdditionalProps = Neighbour || !string.IsNullOrEmpty(Position);

			if (!string.IsNullOrEmpty(userProfileAssociation.Address))
			{
				StringBuilder stringBuilder = new StringBuilder();

				if (userProfileAssociation.Apartments == null)
				{
					stringBuilder.Append("• " + userProfileAssociation.Address);
				}
				else
				{
					stringBuilder.Append(userProfileAssociation.Address);
					stringBuilder.Append('\n');
					stringBuilder.AppendJoin("\n", userProfileAssociation.Apartments.Select(x => "• " + x));
				}

				Address = stringBuilder.ToString();
			}
			else if (userProfileAssociation.Buildings != null && userProfileAssociation.Buildings.Count != 0)
			{
				var result = new StringBuilder();

				foreach (var userProfileBuilding in userProfileAssociation.Buildings)
				{
					if (userProfileBuilding.Apartments == null)
					{
						result.Append("• " + userProfileBuilding.Address);
					}
					else
					{
						result.Append(userProfileBuilding.Address);
						result.Append('\n');
						result.AppendJoin("\n", userProfileBuilding.Apartments.Select(x => "• " + x));
					}

					// No newline is added after the last building. For example, building A with
					// apartments 1 and 2 followed by building B with none gives "A\n• 1\n• 2\n•
					// B".
					if (!ReferenceEquals(userProfileAssociation.Buildings.Last(), userProfileBuilding))
					{
						result.Append("\n");
					}
				}

				Address = result.ToString();
			}
		}

		public string LogoLink { get; set; }
		public string Name { get; set; }
		public bool Neighbour { get; set; }
		public string Position { get; set; }
		public string Address { get; set; }
		public string AddressDetails { get; set; }
		public AssociationsType AssociationType { get; set; }
		public bool WithAdditionalProps { get; set; }
	}
}
