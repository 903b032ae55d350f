using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Models
{
    /// <summary>
    /// An item of an association card's menu.
    /// </summary>
    public class AssociationInfoNavigation
    {
        public AssociationInfoType AssociationInfoNavigationType { get; set; }

        public bool Active { get; set; }

        public int BadgeCount { get; set; }
    }
}
