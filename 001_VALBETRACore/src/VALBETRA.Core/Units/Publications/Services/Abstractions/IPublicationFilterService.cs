using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Units.Messenger.DbViews;

    /// <summary>
    /// Holds the user's publication filter. The Show flags and FilteredGroups are read-only here.
    /// UpdateFilter is the setter and returns whether any filter is active, and Clear resets
    /// everything. CheckPublication and GetFilteredPublicationGroups are async, so matching a
    /// single publication may need an awaited lookup. FilteredGroups uses the
    /// PublicationFilterGroup type from Messenger.DbViews.
    /// </summary>
    public interface IPublicationFilterService
    {
        /// <summary>
        ///     Publication filter state
        /// </summary>
        bool FiltersActive { get; }
        
        /// <summary>
        ///     Does the user want to display announcements
        /// </summary>
        bool ShowAnnouncements { get; }
        
        /// <summary>
        ///     Does the user want to display publications
        /// </summary>
        bool ShowPublications { get; }
        
        /// <summary>
        ///     Does user want to see voings
        /// </summary>
        bool ShowVotings { get; }
        
        /// <summary>
        ///     Does the user want to see surveys
        /// </summary>
        bool ShowPolls { get; }
        
        /// <summary>
        ///     List of groups to load publications from, based on current user settings
        /// </summary>
        List<PublicationFilterGroup> FilteredGroups { get; }

        /// <summary>
        /// The publication types that match the current Show flags.
        /// </summary>
        IEnumerable<PublicationsType> GetFilteredPublicationTypes();

        /// <summary>
        ///     Gets a list of groups based on the current settings of what to display to the user
        /// </summary>
        /// <returns>A list of strings containing unique group identifiers</returns>
        Task<List<string>> GetFilteredPublicationGroups();

        /// <summary>
        ///     Updates the publication filter settings, and returns whether any filter is active
        /// </summary>
        /// <param name="showAnnouncements">Does the user want to see announcements</param>
        /// <param name="showPublications">Does the user want to see publications</param>
        /// <param name="showPolls">Does the user want to see polls</param>
        /// <param name="showVotings">Does the user want to see votings</param>
        /// <param name="filterGroups">The groups that the user wants to see publications from</param>
        /// <returns></returns>
        bool UpdateFilter(bool showAnnouncements, bool showPublications, bool showPolls, bool showVotings,
            List<PublicationFilterGroup> filterGroups);

        /// <summary>
        ///     Checks whether the publication fits the filter
        /// </summary>
        /// <returns>Whether the publication fits the filter</returns>
        Task<bool> CheckPublication(Publication publication);

        /// <summary>
        ///     Clears the filter
        /// </summary>
        void Clear();
    }
}
