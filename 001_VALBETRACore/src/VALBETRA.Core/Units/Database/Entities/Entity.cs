using System.ComponentModel.DataAnnotations;

namespace VALBETRA.Core.Units.Database.Entities
{
    /// <summary>
    /// Base of the database entities: the local row id.
    /// </summary>
    public abstract class Entity
    {
        [Key]
        public int DBId { get; set; }
    }
}
