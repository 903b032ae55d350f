/*
 * Pairs a group ID with a flag saying whether that group is shown.
 */
namespace VALBETRA.Core.Units.Publications.Models
{
    public class PublicationFilterGroup
    {
        public string GroupId { get; set; }

        public bool Show { get; set; }
    }
}
