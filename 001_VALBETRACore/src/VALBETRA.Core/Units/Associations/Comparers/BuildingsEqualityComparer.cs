/*
 * Decides whether two user apartments are the same building for the picker. Building ids are
 * compared, and association ids are used only when both building ids are missing.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.Apartments;

namespace VALBETRA.Core.Units.Associations.Comparers
{
    /// <summary>
    /// Сравнивает и хеширует дома для включения в пикер
    /// </summary>
    public class BuildingEqualityComparer : IEqualityComparer<UserApartment>
    {
        public static IEqualityComparer<UserApartment> Instance { get; }
            = new BuildingEqualityComparer();
        
        public bool Equals(UserApartment x, UserApartment y)
        {
            // Any null argument, even two nulls, counts as unequal.
            if (x == null || y == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(x.BuildingId) && string.IsNullOrEmpty(y.BuildingId))
            {
                return x.AssociationId == y.AssociationId;
            }

            return x.BuildingId == y.BuildingId;
        }

        /// <summary>
        /// Every item gets hash 0, so hash-based collections put all items in one bucket. Sameness
        /// is then decided only by Equals.
        /// </summary>
        public int GetHashCode(UserApartment obj) => 0;
    }
}
