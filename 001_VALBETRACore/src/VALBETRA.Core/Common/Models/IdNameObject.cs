/*
 * A plain pair of a string Id and a string Name, both settable.
 */
namespace VALBETRA.Core.Common.Models
{
    public class IdNameObject
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
