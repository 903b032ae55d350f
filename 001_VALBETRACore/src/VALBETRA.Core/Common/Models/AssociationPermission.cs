namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// An association that a set of permissions in the session's token applies to.
    /// </summary>
    public class AssociationPermission
    {
        /// <summary>
        /// Kept as the raw string; nothing here parses or checks it.
        /// </summary>
        public string AssociationId { get; set; }
    }
}
