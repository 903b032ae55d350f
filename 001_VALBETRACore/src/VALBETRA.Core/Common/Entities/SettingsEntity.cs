/*
 * Row of the "Settings" database table holding a string value under a string key, with the rest of
 * the mapping inherited from Entity.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VALBETRA.Core.Units.Database.Entities;

namespace VALBETRA.Core.Common.Entities
{
    /// <summary>
    /// Settings entity.
    /// </summary>
    [Table("Settings")]
    public class SettingsEntity : Entity
    {
        #region -- Public properties --

        public string Key { get; set; }

        public string Value { get; set; }

        #endregion
    }
}
