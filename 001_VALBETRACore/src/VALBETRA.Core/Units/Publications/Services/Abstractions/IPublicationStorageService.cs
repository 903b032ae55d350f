using System.Collections.Generic;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Units.Publications.DTO;

    /// <summary>
    /// In-memory publication list. The setter lets callers replace the whole list, and Clear
    /// empties it.
    /// </summary>
    public interface IPublicationStorageService
    {
        /// <summary>
        ///     Local list of publications
        /// </summary>
        List<Publication> Publications { get; set; }

        /// <summary>
        ///     Clears the local list of publications
        /// </summary>
        void Clear();
    }
}
