/*
 * Turns a PropertyObjectParameter into a single comma-separated address line whose parts depend on
 * the association type. Housing cooperatives get the region, city, street, house and apartment
 * number; private-sector cooperatives get the association name in place of the apartment number,
 * placed after the city; any other type yields an empty string. Each part is added only when it is
 * non-empty.
 */
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using System.Text;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class ApplyTextExtensions
    {
        /// <summary>
        /// HOUSING_COOP is handled by the early return, so the switch below only decides between
        /// PRIVATE_SECTOR_COOP and the empty default.
        /// </summary>
        public static string ApplyText(this PropertyObjectParameter propertyObjectParameter)
        {
            if (propertyObjectParameter.AssociationsType == Enums.AssociationsType.HOUSING_COOP)
            {
                return GetTextForHousingCoop(propertyObjectParameter);
            }

            switch (propertyObjectParameter.AssociationsType)
            {
                case Enums.AssociationsType.HOUSING_COOP:
                    return GetTextForHousingCoop(propertyObjectParameter);
                case Enums.AssociationsType.PRIVATE_SECTOR_COOP:
                    return GetTextForPrivateSector(propertyObjectParameter);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Example: region "R", city "C", association "A", street "S", house "7" gives "R, C, A, S,
        /// 7".
        /// </summary>
        private static string GetTextForPrivateSector(PropertyObjectParameter propertyObjectParameter)
        {
            var builder = new StringBuilder();

            // Region is the only part written without a leading ", ", so when Region is empty and
            // a later part is set, the result starts with ", ".
            if (!string.IsNullOrEmpty(propertyObjectParameter.Region))
            {
                builder.Append(propertyObjectParameter.Region);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.City))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.City);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.AssociationName))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.AssociationName);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.Street))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.Street);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.HouseNumber))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.HouseNumber);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Example: region "R", city "C", street "S", house "7", apartment "12" gives "R, C, S, 7,
        /// 12"; as with the private-sector text, an empty Region makes the result start with ", ".
        /// </summary>
        private static string GetTextForHousingCoop(PropertyObjectParameter propertyObjectParameter)
        {
            var builder = new StringBuilder();

            if (!string.IsNullOrEmpty(propertyObjectParameter.Region))
            {
                builder.Append(propertyObjectParameter.Region);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.City))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.City);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.Street))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.Street);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.HouseNumber))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.HouseNumber);
            }
            if (!string.IsNullOrEmpty(propertyObjectParameter.ApartmentNumber))
            {
                builder.Append(",");
                builder.Append(" ");
                builder.Append(propertyObjectParameter.ApartmentNumber);
            }

            return builder.ToString();
        }
    }
}
